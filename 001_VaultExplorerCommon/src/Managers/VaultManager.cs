/*
 * Gives one shared access point to the vaults installed on the client and to Vault Explorer
 * options. GetAllVaults builds a list of accessible vaults, sorted by name under a lock, and keeps
 * it until asked to refresh; GetVault and IsContentVaultAccessible always refresh it. Flags are
 * read from the client's internal options each time they are asked for. The download folder is
 * kept through VaultExplorerOptionsManager. ResetModalVaultExplorer configures the form held in
 * ModalVaultExplorer, which must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DXP;
using EDP;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Entities.SDK;

namespace VaultExplorer.Common.Managers
{
    public class VaultManager
    {
        private const string DownloadFolderPathOptionName = "DownloadFolderPath";
        private const string ShowContentVaultEnabledOptionName = "Explorer.ShowContentVault";
        private const string LibraryHealthOptionsName = "LibraryHealth";
        private const string LibraryHealthServerFeatureName = "Altium_AFS_Comp_Health_Intro";

        private const string SectionNameVaultExplorer = "VaultExplorer";

        /// <summary>
        /// Fetched anew on every access, not cached.
        /// </summary>
        private static IInternalOptions Manager => IClientHelper.GetInternalOptions(GlobalVars.Client);
        /// <summary>
        /// PublicationOnly lets racing threads each build an instance, but only one is published
        /// and returned to all callers.
        /// </summary>
        private static readonly Lazy<VaultManager> instance = new Lazy<VaultManager>(() => new VaultManager(), LazyThreadSafetyMode.PublicationOnly);
        public static VaultManager Instance => instance.Value;

        private readonly Lazy<VaultExplorerOptionsManager> optionsManager = new Lazy<VaultExplorerOptionsManager>(() => new VaultExplorerOptionsManager(), LazyThreadSafetyMode.PublicationOnly);
        public VaultExplorerOptionsManager OptionsManager => optionsManager.Value;

        public IVaultExplorerForm ModalVaultExplorer { get; set; }

        private readonly object vaultsLock = new object();
        /// <summary>
        /// Read and written only inside GetAllVaults, under vaultsLock.
        /// </summary>
        private readonly List<IEDMS_Vault> vaults = new List<IEDMS_Vault>();

        private VaultManager()
        {
        }

        public static bool CheckAccess(IEDMS_Vault vault)
        {
            // A vault is usable only if it exists, is enabled, is not hidden and has a non-empty
            // GUID.
            return vault is not null &&
                   vault.GetEnabled() &&
                   !vault.GetIsHidden() &&
                   !string.IsNullOrEmpty(vault.GetVaultGUID());
        }

        public static bool CheckIsContentVault(IEDMS_Vault vault)
        {
            return vault is not null &&
                   string.Equals(vault.GetVaultGUID(), Constants.Constants.ContentVaultGuid);
        }

        public static bool IsDesignReuseOptionEnable
        {
            get
            {
                // Always true; no option is read.
                return true;
            }
        }

        public static bool IsContentVaultOptionEnable
        {
            get
            {
                // False when the option is missing, unlike IsContentVaultAccessible, where a
                // missing option does not block access.
                return Manager.OptionExists(ShowContentVaultEnabledOptionName) && Manager.ReadBoolean(ShowContentVaultEnabledOptionName);
            }
        }

        public static bool IsLibraryHealthLogicEnabled
        {
            get
            {
                var result = Manager.OptionExists(LibraryHealthOptionsName) && Manager.ReadBoolean(LibraryHealthOptionsName);
                // Short-circuits, so the feature check and the discovery service are queried only
                // when the option is on; the health service URL must also be non-empty.
                result = result && EDP.Utils.IsFeatureAllowed(LibraryHealthServerFeatureName) && !string.IsNullOrEmpty(EDP.Utils.GetDXPServerManager().GetDiscoveryService().LibraryHealthServiceUrl());
                return result;
            }
        }

        public IReadOnlyList<IEDMS_Vault> GetAllVaults(bool refresh = false)
        {
            lock (vaultsLock)
            {
                // An empty cache also triggers a rebuild, so when no vault passes CheckAccess
                // every call queries the vault manager again.
                if (refresh || !vaults.Any())
                {
                    vaults.Clear();

                    var vaultManager = EDP.Utils.GetVaultManager();
                    if (vaultManager is not null)
                    {
                        var vaultCount = vaultManager.GetInstalledVaultCount();
                        for (var i = 0; i < vaultCount; ++i)
                        {
                            var vault = vaultManager.GetInstalledVault(i);
                            if (CheckAccess(vault))
                            {
                                vaults.Add(vault);
                            }
                        }

                        vaults.Sort(CompareVaultsByName);
                    }
                }

                // Returns a copy, so a later refresh does not change what earlier callers see.
                return vaults.ToList();
            }
        }

        public void ClearCache(IEDMS_Vault vault)
        {
            if (vault is null)
                return;

            var vaultManager = EDP.Utils.GetVaultManager();
            // Only calls VaultConnected on the vault manager with the vault's GUID; the cached
            // vaults list is left as it is.
            vaultManager.VaultConnected(vault.GetVaultGUID());
        }

        public void ResetModalVaultExplorer(string caption, TVaultExplorerPanelsSet visiblePanels,
                    TBrowseItemsOptionSet browseOptions, 
                    string contentType = "", string folderTypeFilter = "",
                    bool showHiddenPanelButtons = true,
                    bool showVaultRoot = false,
                    bool showSearch = false)
        {
            // Uses ModalVaultExplorer without a null check, so it must be set before this is
            // called.
            ModalVaultExplorer.AsForm().SetCaption(caption);
            ModalVaultExplorer.SetVisiblePanels(visiblePanels);
            ModalVaultExplorer.SetContentTypeFilter(contentType);
            ModalVaultExplorer.SetFolderTypeFilter(folderTypeFilter);
            ModalVaultExplorer.ShowHidePanelButtons(showHiddenPanelButtons);
            ModalVaultExplorer.SetShowVaultRoot(showVaultRoot);
            ModalVaultExplorer.SetShowSearch(showSearch);
            ModalVaultExplorer.SetBrowseItemsOption(browseOptions);
        }

        public IEDMS_Vault GetVault(string vaultGuid)
        {
            if (string.IsNullOrWhiteSpace(vaultGuid))
                return null;
            // Refreshes the cached list on every call, then matches the GUID exactly and
            // case-sensitively; no match gives null.
            var allVaults = GetAllVaults(true);
            if (allVaults != null && allVaults.Any())
                return allVaults.FirstOrDefault(i => i.GetVaultGUID() == vaultGuid);
            return null;
        }

        public bool IsContentVaultAccessible
        {
            get
            {
                // Only an option that exists and reads false blocks access; otherwise the content
                // vault must be among the freshly listed vaults.
                if (Manager.OptionExists(ShowContentVaultEnabledOptionName) && !Manager.ReadBoolean(ShowContentVaultEnabledOptionName))
                {
                    return false;
                }

                return GetAllVaults(true).Any(vault => vault.GetVaultGUID() == Constants.Constants.ContentVaultGuid);
            }
        }

        public string DownloadFolderPath
        {
            get
            {
                string path = optionsManager.Value.ReadString(SectionNameVaultExplorer, DownloadFolderPathOptionName);
                // A missing or empty stored path falls back to DXP.Utils.GetDownloadsFolderPath,
                // so writing an empty string brings back that default.
                if (string.IsNullOrEmpty(path))
                {
                    path = DXP.Utils.GetDownloadsFolderPath();
                }
                return path;
            }
            set
            {
                optionsManager.Value.WriteString(SectionNameVaultExplorer, DownloadFolderPathOptionName, value);
            }
        }

        private static int CompareVaultsByName(IEDMS_Vault v1, IEDMS_Vault v2)
        {
            // Sorts by HRID using a current-culture comparison, so the order can change with the
            // user's culture.
            return System.StringComparer.CurrentCulture.Compare(v1.GetHRID(), v2.GetHRID());
        }
    }
}
