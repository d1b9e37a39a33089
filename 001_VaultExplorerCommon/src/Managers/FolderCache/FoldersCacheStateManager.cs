/*
 * Keeps per-folder cache states in memory, keyed first by vault and folder identifiers, then by
 * cache token. The shared static dictionaries are concurrent, so threads may set, read and remove
 * entries without extra locking.
 */
using System.Collections.Concurrent;

namespace VaultExplorer.Common.Managers.FolderCache
{
    public static class FoldersCacheStateManager
    {
        /// <summary>
        /// Outer key is the combined vault and folder key; inner key is a cache token mapping to
        /// its state.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, FolderCacheState>> States = new();

        public static void ClearStates()
        {
            States.Clear();
        }

        public static void SetState(string vaultGuid, string folderGuid, string cacheToken, FolderCacheState state)
        {
            string key = GetKey(vaultGuid, folderGuid);

            ConcurrentDictionary<string, FolderCacheState> statesList = States.GetOrAdd(key, CreateInitialFolderCacheStates);

            // Overwrites any existing state for the token, creating the folder's inner dictionary
            // on first use.
            statesList.AddOrUpdate(cacheToken, state, (x, y) => state);
        }

        public static FolderCacheState GetState(string vaultGuid, string folderGuid, string cacheToken)
        {
            string id = GetKey(vaultGuid, folderGuid);

            ConcurrentDictionary<string, FolderCacheState> statesList = States.GetOrAdd(id, CreateInitialFolderCacheStates);

            // Reading is not side-effect free: a missing folder or token is added, the token with
            // a new FolderCacheState(false).
            return statesList.GetOrAdd(cacheToken, CreateNewCacheState);
        }

        private static ConcurrentDictionary<string, FolderCacheState> CreateInitialFolderCacheStates(string key)
        {
            return new ConcurrentDictionary<string, FolderCacheState>();
        }

        private static FolderCacheState CreateNewCacheState(string cacheToken)
        {
            return new FolderCacheState(false);
        }

        /// <summary>
        /// Removes the token from every folder; folder entries left empty are kept.
        /// </summary>
        public static void RemoveState(string cacheToken)
        {
            foreach (var keyValue in States)
            {
                keyValue.Value.TryRemove(cacheToken, out _);
            }
        }

        /// <summary>
        /// Drops all token states of one folder at once.
        /// </summary>
        public static void RemoveState(string vaultGuid, string folderGuid)
        {
            string key = GetKey(vaultGuid, folderGuid);

            States.TryRemove(key, out _);
        }

        /// <summary>
        /// Plain concatenation with no separator, e.g. vault "V1" and folder "F9" give "V1F9".
        /// </summary>
        private static string GetKey(string vaultGuid, string folderGuid)
        {
            return vaultGuid + folderGuid;
        }
    }
}
