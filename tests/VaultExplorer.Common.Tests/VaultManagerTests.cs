using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Managers;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class VaultManagerTests
    {
        /// <summary>
        /// The identifier that marks a vault as the content vault. GetVault and CheckIsContentVault
        /// are checked against it.
        /// </summary>
        private const string ContentVaultGuid = "B7D15EC3-160A-466F-A46C-7801FE6295A7";

        [Fact]
        public void GetAllVaultsListsTheUsableVaultsByNameAndRefreshesOnlyWhenAsked()
        {
            var host = new TestHost();
            // Hidden, disabled and empty-identifier vaults are added to show that the list leaves
            // them out.
            host.Host.AddVault("Archive").Hidden = true;
            host.Host.AddVault("Old").Enabled = false;
            host.Host.AddVault("Broken", "");
            var content = host.Host.AddVault("Content Vault", ContentVaultGuid);

            // Without true, the list cached by TestHost's constructor is returned, so none of the
            // vaults added since appear.
            Assert.Equal(new[] { "Main Vault" }, VaultManager.Instance.GetAllVaults().Select(v => v.GetHRID()));
            // Refreshing rereads the host. The content vault now appears, sorted by name before
            // Main Vault, while the hidden, disabled and empty-identifier vaults are still left
            // out.
            Assert.Equal(new[] { "Content Vault", "Main Vault" }, VaultManager.Instance.GetAllVaults(true).Select(v => v.GetHRID()));
            Assert.Same(content, VaultManager.Instance.GetVault(ContentVaultGuid));
            // A vault missing from the refreshed list is not found, and GetVault returns null for
            // it.
            Assert.Null(VaultManager.Instance.GetVault(host.Host.Vaults[1].GUID));
            Assert.True(VaultManager.CheckIsContentVault(content));
            Assert.False(VaultManager.CheckIsContentVault(host.Vault));

            // Clearing a vault's cache asks the host to reconnect that vault, and Reconnected
            // records its identifier.
            VaultManager.Instance.ClearCache(content);
            Assert.Equal(new[] { ContentVaultGuid }, host.Host.Reconnected);
        }

        [Fact]
        public void ContentVaultNeedsTheOptionAndLibraryHealthAlsoTheLicence()
        {
            var host = new TestHost();
            // Installs a server manager whose discovery reports a library-health address, so the
            // licence answer is the only thing that can turn the feature off.
            new ServerManager().Install().Discovery.LibraryHealthUrl = "http://localhost/health";
            try
            {
                // Both options start unset, so the content-vault switch reads false.
                Assert.False(VaultManager.IsContentVaultOptionEnable);
                OptionsStore.Shared.SetInternalOption("Explorer.ShowContentVault", true);
                OptionsStore.Shared.SetInternalOption("LibraryHealth", true);
                Assert.True(VaultManager.IsContentVaultOptionEnable);
                // The option and the service URL are there; the licence (answered no) hides it.
                Assert.False(VaultManager.IsLibraryHealthLogicEnabled);
            }
            finally
            {
                // Clearing the options and the server manager keeps them from reaching later
                // tests, which share this state.
                OptionsStore.Shared.Clear();
                EDP.Utils.DXPServerManager = null;
            }
        }

        [Fact]
        public void ResetModalVaultExplorerSetsUpTheExplorerTheCallerGave()
        {
            var explorer = new Explorer();
            VaultManager.Instance.ModalVaultExplorer = explorer;
            // ShowHidePanelButtons and SetShowVaultRoot receive the two bools in that order.
            // SetShowSearch is called with false even though no argument supplies it.
            VaultManager.Instance.ResetModalVaultExplorer("Move to", new TVaultExplorerPanelsSet(), new TBrowseItemsOptionSet(TBrowseItemsOption.BIO_Files), "CT", "FT", false, true);
            Assert.Equal(new[] { "Caption Move to", "Panels", "ContentType CT", "FolderType FT", "PanelButtons False", "VaultRoot True", "Search False", "Browse" }, explorer.Calls);
        }

        /// <summary>The host's modal vault explorer as a plug-in hands it over; records what it is told.</summary>
        private sealed class Explorer : IVaultExplorerForm, IHostForm
        {
            /// <summary>
            /// Each call appends one entry, so the expected list also checks the order in which the
            /// manager calls the setters.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();
            public void SetCaption(string argCaption) => Calls.Add("Caption " + argCaption);
            public void SetVisiblePanels(TVaultExplorerPanelsSet argPanels) => Calls.Add("Panels");
            public void SetContentTypeFilter(string argValue) => Calls.Add("ContentType " + argValue);
            public void SetFolderTypeFilter(string argValue) => Calls.Add("FolderType " + argValue);
            public void ShowHidePanelButtons(bool argValue) => Calls.Add("PanelButtons " + argValue);
            public void SetShowVaultRoot(bool argValue) => Calls.Add("VaultRoot " + argValue);
            public void SetShowSearch(bool argValue) => Calls.Add("Search " + argValue);
            public void SetBrowseItemsOption(TBrowseItemsOptionSet argValue) => Calls.Add("Browse");
            /// <summary>
            /// Returns itself as the form object, and ShowModal returns 0 without showing anything.
            /// </summary>
            public object Internal_AsForm() => this;
            public int ShowModal() => 0;
            public object Internal_GetCurrentFolder() => null;
            public void SetState_Vault(bool argWait, string argVaultGUID, string argFolderGUID, string argItemGUID, string argRevisionGUID, int argPage, int argPageSize, bool argForceRefresh) { }
        }
    }
}
