/*
 * Holds one flag that says whether a folder cache is synced; it is unsynced unless the constructor
 * is told otherwise.
 */
namespace VaultExplorer.Common.Managers.FolderCache
{
    public class FolderCacheState
    {
        public FolderCacheState(bool isSynced = false)
        {
            IsSynced = isSynced;
        }

        public bool IsSynced { get; set; }
    }
}
