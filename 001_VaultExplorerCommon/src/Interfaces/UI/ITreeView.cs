namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// A tree control, independent of the toolkit that draws it.
    /// </summary>
    public interface ITreeView
    {
    }
}
