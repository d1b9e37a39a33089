namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Provides the ability to refresh visual part of UI items, which have bindings with model part.
    /// </summary>
    public interface IRefreshable
    {
        /// <summary>
        /// Provides refreshing.
        /// </summary>
        void Refresh();
    }
}
