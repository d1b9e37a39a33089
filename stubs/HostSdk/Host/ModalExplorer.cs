// Stand-in for the host's modal vault explorer (the form VaultManager.ModalVaultExplorer holds):
// it keeps the caption it is given and the vault and folder it was set to; when shown, the
// caller's Pick (the user) picks a folder or cancels.
using System;
using DXP;

namespace HostStandIn
{
    public class ModalVaultExplorer : IVaultExplorerForm, IHostForm
    {
        public ModalVaultExplorer(Host host) { this.host = host; }
        private readonly Host host;

        /// <summary>The user: given the explorer as shown, returns the GUID of the folder picked, or null to cancel.</summary>
        public Func<ModalVaultExplorer, string> Pick { get; set; }
        public string Caption { get; private set; }
        public MemoryVault Vault { get; private set; }
        public Folder CurrentFolder { get; private set; }

        public void SetState_Vault(bool argWait, string argVaultGUID, string argFolderGUID, string argItemGUID, string argRevisionGUID, int argPage, int argPageSize, bool argForceRefresh)
        {
            Vault = host.Vaults.Find(v => Record.Same(v.GUID, argVaultGUID));
            CurrentFolder = Vault?.Folder(argFolderGUID);
        }

        public void SetVisiblePanels(TVaultExplorerPanelsSet argPanels) { }
        public void SetContentTypeFilter(string argValue) { }
        public void SetFolderTypeFilter(string argValue) { }
        public void ShowHidePanelButtons(bool argValue) { }
        public void SetShowVaultRoot(bool argValue) { }
        public void SetShowSearch(bool argValue) { }
        public void SetBrowseItemsOption(TBrowseItemsOptionSet argValue) { }
        public object Internal_AsForm() => this;
        public object Internal_GetCurrentFolder() => CurrentFolder;
        public void SetCaption(string argCaption) => Caption = argCaption;

        /// <summary>1 (OK) when the user picked a folder of the vault, which becomes the current folder; 2 (Cancel) otherwise.</summary>
        public int ShowModal()
        {
            var picked = Vault?.Folder((Pick ?? throw new InvalidOperationException("No user set for the modal vault explorer (Pick)."))(this));
            if (picked == null) return 2;
            CurrentFolder = picked;
            return 1;
        }
    }
}
