// Stand-in for the host program's SDK: the host's form wrappers, the vault-explorer panes and
// aspects that plug-ins fill, modal actions and their factories, drag and drop, grid export and
// the task dialog.
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DXP
{
    /// <summary>Wraps a WinForms form so the host can show it; the host sets the parent window.</summary>
    public abstract class ExternalForm : SupportService
    {
        protected ExternalForm(Form argForm) { }
        public object ParentWindow { get; set; }
        public void SetParentWindow(object argParentWindow) => ParentWindow = argParentWindow;
    }

    /// <summary>Wraps a WinForms control so the host can embed it.</summary>
    public abstract class ExternalFormComponent : SupportService
    {
        protected ExternalFormComponent(Control argControl) { }
    }

    /// <summary>A revision aspect shown in the host's revision details pane.</summary>
    public interface IAspectView
    {
        string GetAspectName();
        void SetAspectName(string argAspectName);
        void SetState(object argVault, object argItem, object argRevision);
        void UpdateSummaryStringForAspect(string argAspectName);
        void RetrievingSummaryStringForAspect(string argAspectName);
        string GetSummaryString();
        string GetRetrievingSummaryString();
        string GetNoSummaryString();
        bool IsVisible();
        void ReceiveNotification(object argNotification);
        void SetParentWindow(object argParentWindow);
    }

    /// <summary>A folder aspect shown in the host's folder details pane.</summary>
    public interface IFolderAspectView
    {
        string GetAspectName();
        void SetState(object argVault, object argFolder, object argContext);
        void SetParentFolderDetailsFrame(object argFolderDetailsFrame);
        IInterfaceList GetState_Items();
        IULB_Item GetState_Item();
        IULB_ItemRevision GetState_Revision();
        IInterfaceList GetState_Revisions();
        void ReceiveNotification(object argNotification);
    }

    public interface IAspectPlugin
    {
        string Name();
        string DisplayName();
        string Description();
        string ImgSrc();
        bool Preview();
        string DllPath();
        IWideStrings ContentTypes();
    }

    public interface IFolderAspectPlugin
    {
        string Name();
        string DisplayName();
        string Description();
        IWideStrings FolderTypes();
    }

    public interface IFolderDetailsFrame : INotificationTransmiter
    {
        void SetCurrentVault(object argValue);
        object Internal_GetCurrentVault();
        void SetCurrentFolder(object argValue);
        object Internal_GetCurrentFolder();
        void SetContentTypeFilter(string argValue);
        string GetContentTypeFilter();
        void SetAllowPlace(bool argValue);
        bool GetAllowPlace();
        ITransportSet Internal_GetBrowseItemsOption();
        object Internal_GetCurrentItem();
        object Internal_GetCurrentRevision();
        void ShowFolderAspect(string argAspectName);
        object Internal_CreateReleasedItemForm(int argFormType, object argVault);
        object Internal_CreateFolderModalAction(int argActionType, object argVault, string argOriginalFolderGUID, object argList);
        object Internal_GetCurrentItems();
        object Internal_GetCurrentItemRevisions();
    }

    public interface IExternalFolderDetailsFrame
    {
        object Internal_GetFolderDetailsFrame();
    }

    public interface IRevisionDetailsFrame : INotificationTransmiter
    {
        void SetState(object argVault, object argItem, object argRevision, object argSavedState);
        void ShowAspect(string argAspectName);
        void SetOnSummaryFrame_UpdateAspectSummary(string argnAspectName);
        void SetOnSummaryFrame_RetrievingAspectSummary(string argnAspectName);
        string GetAspectFrameSummaryString(string argnAspectName);
        string GetRetrievingAspectFrameSummaryString(string argnAspectName);
        string GetNoAspectFrameSummaryString(string argnAspectName);
        bool IsAspectVisible(string argnAspectName);
    }

    public interface IExternalRevisionDetailsFrame
    {
        object Internal_GetRevisionDetailsFrame();
        object Internal_GetReleasedItemForm_ModalAction_FactoriesAccessible();
    }

    public interface IReleasedItemForm_ModalAction_FactoriesAccessible
    {
        object Internal_GetReleasedItemFormFactory();
        object Internal_GetModalActionFactory();
    }

    public enum TReleasedItemFormType
    {
        eReleasedItemForm_Default
    }

    public interface IReleasedItemFormFactory
    {
        object Internal_CreateReleasedItemForm(int argFormType, object argVault);
    }

    public interface IModalActionFactory
    {
        object Internal_CreateFolderModalAction(int argActionType, object argVault, string argOriginalFolderGUID, object argList);
    }

    public interface IModalAction
    {
        string GetCurrentVaultGUID();
        string GetCurrentFolderGUID();
        string GetCurrentItemGUID();
        string GetCurrentItemRevisionGUID();
        string GetCurrentItemRevisionHRID();
        bool ValidateInput();
        bool PerformAction();
        bool Execute();
        void SetState_Vault(string argVaultGUID, string argFolderToFocusGUID, string argItemGUID, string argRevisionGUID);
        object Internal_GetCurrentFolder();
        object Internal_GetOnFolderSelectionChange();
        void SetOnFolderSelectionChange(object argValue);
        int Internal_GetModalActionResult();
        void SetModalActionResult(int argValue);
        void GetCurrentItemGUIDs(object argItemGUIDs);
        void GetCurrentItemRevisionGUIDs(object argItemRevisionGUIDs);
        bool CanExecute();
    }

    public interface IFolderModalAction : IModalAction { }

    public interface IModalActionMoveItem : IFolderModalAction
    {
        object Internal_GetSuccessGUIDs();
    }

    public enum TVaultExplorerPanels
    {
        VEP_RemoteTree,
        VEP_Folders,
        VEP_BottomPane
    }

    public class TVaultExplorerPanelsSet : DelphiSet<TVaultExplorerPanels>
    {
        public TVaultExplorerPanelsSet(params TVaultExplorerPanels[] values) : base(values) { }
    }

    public enum TBrowseItemsOption
    {
        BIO_Files,
        ekDialog,
        ekShowItemsOnly,
        ekAllowMultiSel,
        ekHideScheduledRevs,
        ekReadOnly
    }

    public class TBrowseItemsOptionSet : DelphiSet<TBrowseItemsOption>
    {
        public TBrowseItemsOptionSet(params TBrowseItemsOption[] values) : base(values) { }
    }

    /// <summary>The host's form: shown modally, ModalResult 1 meaning OK.</summary>
    public interface IHostForm
    {
        int ShowModal();
        void SetCaption(string argCaption);
    }

    /// <summary>The host's vault explorer, shown modally to pick a folder.</summary>
    public interface IVaultExplorerForm
    {
        void SetState_Vault(bool argWait, string argVaultGUID, string argFolderGUID, string argItemGUID, string argRevisionGUID, int argPage, int argPageSize, bool argForceRefresh);
        void SetVisiblePanels(TVaultExplorerPanelsSet argPanels);
        void SetContentTypeFilter(string argValue);
        void SetFolderTypeFilter(string argValue);
        void ShowHidePanelButtons(bool argValue);
        void SetShowVaultRoot(bool argValue);
        void SetShowSearch(bool argValue);
        void SetBrowseItemsOption(TBrowseItemsOptionSet argValue);
        object Internal_AsForm();
        object Internal_GetCurrentFolder();
    }

    public static class IVaultExplorerFormHelper
    {
        public static IHostForm AsForm(this IVaultExplorerForm f) => f.Internal_AsForm() as IHostForm;
        public static IULB_Folder CurrentFolder(this IVaultExplorerForm f) => f.Internal_GetCurrentFolder() as IULB_Folder;
    }

    [Guid("B8B39EB7-43FE-4AF3-A72B-AACD8028F29D")]
    public interface IDragDropVaultComponent
    {
        string GetContentTypeGUID();
        string GetItemGUID();
        string GetItemHRID();
        string GetParameters();
        string GetRevisionGUID();
        string GetRevisionHRID();
        string GetVaultGUID();
        bool GetCancelDragDrop();
        uint GetCursor();
        uint GetDragImage();
        uint GetSourceWindow();
        void SetCancelDragDrop(bool argValue);
        void SetCursor(uint argValue);
        void SetDragImage(uint argValue);
        void SetSourceWindow(uint argValue);
        void SetCursorIndex(int argValue);
        object Internal_GetSelectedItems();
        void SetSelectedItems(object argValue);
        object Internal_GetSelectedRevisions();
        void SetSelectedRevisions(object argValue);
    }

    public interface IMenuItemAdapter
    {
        string GetCaption();
        void Launch();
    }

    /// <summary>Receives the rows of a grid export.</summary>
    public interface IEDMS_GridDataExporter
    {
        void ExportData(object argDataSource);
    }

    public interface IEDMS_GridDataProvider
    {
        object Internal_GetColumns();
        void SetColumns(object argValue);
        void DoExport(object argDataSource);
        bool LoadAndProcessData(object argDataProcessor);
        object Internal_GetParameters();
        void SetParameters(object argValue);
    }

    public enum TaskDialogResult
    {
        TaskResultNone,
        TaskResultYes,
        TaskResultNo,
        TaskResultCancel,
        IDOK,
        IDCANCEL,
        IDRETRY,
        IDCLOSE
    }

    public enum TaskDialogIcon
    {
        TaskDialogWarning,
        Warning = TaskDialogWarning
    }
}
