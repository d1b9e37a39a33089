/*
 * Host of a header sub-view, giving the sub-view's context view and its visibility.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IHeaderSubViewHost
    {
        IView Context { get;}
        bool IsVisible { get; }
    }
}
