namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// The presenter of a vault's folder tree.
    /// </summary>
    public interface ITreePresenter
    {
    }
}
