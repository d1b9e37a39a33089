/*
 * Contract for the paged view of a folder's contents. SetState loads a folder from a vault with an
 * async context and optional settings options, and returns a bool. Paging state goes in through
 * SetStatePaging, and page changes come back through OnPageChange; browse and view option changes
 * raise their own events. Selection getters expose the current items and revisions. The Load and
 * Save pairs persist browse options, with or without a name suffix, and ClearCache, Refresh, Reset
 * and NotifyItemsDeleted keep the shown data current.
 */
using System;
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderDetailsView : IFolderDetailsHeaderViewOwner
    {
        event EventHandler<PagingEventArgs> OnPageChange;
        event EventHandler OnBrowseOptionsChanged;
        event EventHandler<FolderSettingsEventArgs> OnViewOptionsChanged;
        
        IInterfaceList GetSelectedItems { get; }
        IULB_Item GetSelectedItem { get; }
        IULB_ItemRevision GetSelectedRevision { get; }
        IInterfaceList GetSelectedRevisions { get; }
        IULB_Folder CurrentFolder { get; }
        
        string Id { get; set; }
        bool IsModal { get; set; }

        int DefaultPageSize { get; set; }

        void ShowEmptyMessage(bool show = true);
        void ClearCache();
        bool SetState(IEDMS_Vault vault, IULB_Folder folder, IEDM_AsyncContext context, Dictionary<string, string> settingsOptions = null);
        void ShowDefaultView();

        void LoadUserDefinedBrowseItemsOptions(IEDM_AsyncContext context);
        
        void SaveUserDefinedBrowseItemsOptions(IEDM_AsyncContext context);

        void LoadUserDefinedBrowseItemsOptions(IEDM_AsyncContext context, string optionNameSuffix);
        
        void SaveUserDefinedBrowseItemsOptions(IEDM_AsyncContext context, string optionNameSuffix);
        
        void ActivateDefaultView();
        
        void SetStatePaging(int page, int pageSize, int amountRecords, int amountOnCurrentPage);
        
        void SetPlugin(IPluginVirtualFolder clickedPlugin);
        FolderDetailsFrame FolderDetailsFrame { get; set; }
        
        void Refresh();
        void Reset();
        
        void NotifyItemsDeleted(List<string> itemGuids);
    }
}
