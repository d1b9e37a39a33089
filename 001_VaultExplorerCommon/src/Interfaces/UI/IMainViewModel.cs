namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// The view model of a vault browser's main view.
    /// </summary>
    public interface IMainViewModel
    {
    }
}
