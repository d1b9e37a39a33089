namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// The breadcrumb control that shows and changes the current path.
    /// </summary>
    public interface IPathNavigator
    {
    }
}
