/*
 * Runs a search with a filter string for the view named by id.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IVaultExplorerSearchProvider
    {
        void Search(string id, string filter);
    }
}
