namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// A view whose content (a control) a host panel shows.
    /// </summary>
    public interface IView
    {
        object ViewContent { get; }
    }
}
