/*
 * Contract for the presenter behind one vault browser; its base interface adds a composition
 * callback. It holds the current vault, the main view model, the tree presenter, folder property
 * plugins, browse options and the modal and disabled flags, and it exposes the selected items and
 * revisions. Its commands refresh the vault, the folder, the revision and the vault list, and
 * navigate to a path with a success result. Other commands set autoselection with filters,
 * activate an aspect, move or delete folders, and load or save state through option readers and
 * writers. Events announce initialization, selection changes, save and load requests, and folder
 * moves.
 */
using System;
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.Interfaces
{
    public interface ISingleVaultPresenter:IComponentCompositionTarget
    {
        event EventHandler OnStartInitialization;
        event EventHandler<VaultSelectionEventArgs> OnVaultSelectionChanged;
        event EventHandler OnSaveToIniRequest;
        event EventHandler OnLoadFromIniRequest;
        event EventHandler<MoveFoldersEventArgs> OnMoveFolders;

        string Name { get; set; }
        IMainViewModel MainViewModel { get; set; }
        ITreePresenter TreePresenter { get; set; }
        List<IPluginFolderProperties> FolderProperties { get; set; }

        bool IsModal { get; set; }
        bool IsDisabled { get; set; }

        TBrowseItemsOptionSet BrowseItemsOptions { get; set; }

        IInterfaceList GetSelectedItems { get; }

        IEnumerable<IULB_Item> GetSelectedUlbItems();

        IInterfaceList GetSelectedRevisions { get; }

        IEDMS_Vault CurrentVault { get; set; }

        void Initialize();

        void Dispose();

        void RefreshVaultCommand(RefreshVaultActionKind action = RefreshVaultActionKind.None);
        void RefreshItemRevision();
        void RefreshVaultList();
        void StartModalShow();
        void SetAutoselectionCommand(VaultStateEventArg vaultState, string folderTypeFilter, string contentTypeFilter);
        bool NavigateToCommand(string path);

        void LoadFromIni(IOptionsReader reader);
        void SaveToIni(IOptionsWriter writer);
        void ActivateAspect(string aspectName);

        void MoveFolders(object sender, MoveFoldersEventArgs moveFoldersEventArgs);

        void SetVisiblePanels(TVaultExplorerPanelsSet panels);

        VaultSelectionEventArgs GetCurrentSelection();

        void RefreshCurrentFolder();
        void DeleteFolder(IULB_Folder folder);
        
        void NotifyItemsDeleted(List<string> itemGuids);

        void OnRevisionsStateChanged();
    }
}
