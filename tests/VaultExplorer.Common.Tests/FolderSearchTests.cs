/*
 * Covers two caches. FolderSearchManager caches each folder's path from the root by GUID.
 * FoldersCacheStateManager is a static store of sync states keyed by vault, folder and token. The
 * first test renames a folder after its path is cached to show that the cached text is kept. The
 * second fills the static store and then removes entries by token and by vault plus folder.
 */
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Managers.FolderCache;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class FolderSearchTests
    {
        [Fact]
        public void FolderPathRunsFromTheRootAndIsCachedPerGuid()
        {
            var host = new TestHost();
            var search = new FolderSearchManager(host.Vault);

            Assert.Equal(@"Components\Resistors", search.GetFolderPathByGUID(host.Resistors.GUID));
            // The rename happens after the Resistors path is cached, so the next lookup still
            // returns the old "Components" prefix.
            host.Components.HRID = "Parts";
            Assert.Equal(@"Components\Resistors", search.GetFolderPathByGUID(host.Resistors.GUID));
            // Components had not been looked up before the rename, so its path is built now and
            // shows the new HRID.
            Assert.Equal("Parts", search.GetFolderPathByGUID(host.Components.GUID));
            // An unknown GUID gives an empty string, not null or an exception.
            Assert.Equal(string.Empty, search.GetFolderPathByGUID("NO-SUCH-FOLDER"));
        }

        [Fact]
        public void CacheStatesAreKeptPerVaultFolderAndToken()
        {
            // The store is static and shared by all tests, so it is cleared before the first
            // lookup.
            FoldersCacheStateManager.ClearStates();
            var fresh = FoldersCacheStateManager.GetState("V", "F1", "t1");
            Assert.False(fresh.IsSynced);
            // GetState on an unknown key returns a new unsynced state and stores it, so a second
            // call returns the same instance.
            Assert.Same(fresh, FoldersCacheStateManager.GetState("V", "F1", "t1"));

            FoldersCacheStateManager.SetState("V", "F1", "t1", new FolderCacheState(true));
            FoldersCacheStateManager.SetState("V", "F2", "t1", new FolderCacheState(true));
            FoldersCacheStateManager.SetState("V", "F2", "t2", new FolderCacheState(true));
            Assert.True(FoldersCacheStateManager.GetState("V", "F1", "t1").IsSynced);
            // The vault is part of the key: folder F1 with token t1 under vault "W" is still
            // unsynced.
            Assert.False(FoldersCacheStateManager.GetState("W", "F1", "t1").IsSynced);

            // Removing by token drops that token's states for every folder and leaves the F2/t2
            // state.
            FoldersCacheStateManager.RemoveState("t1");
            Assert.False(FoldersCacheStateManager.GetState("V", "F1", "t1").IsSynced);
            Assert.False(FoldersCacheStateManager.GetState("V", "F2", "t1").IsSynced);
            Assert.True(FoldersCacheStateManager.GetState("V", "F2", "t2").IsSynced);

            // Removing by vault and folder drops the state of every token under that folder.
            FoldersCacheStateManager.RemoveState("V", "F2");
            Assert.False(FoldersCacheStateManager.GetState("V", "F2", "t2").IsSynced);
        }
    }
}
