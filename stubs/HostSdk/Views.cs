// Stand-in for the host program's SDK: the host's views (the window a plug-in form fills, the
// current view and its document), the external-form holder, the item popup of the vault-data
// module, drag and drop, and the vault-action codes.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DXP
{
    /// <summary>A plug-in form that the host embeds in one of its windows (the holder) and lays out:
    /// bounds, caption, handle, visibility and focus. (No separate view interface: the project's
    /// files name their own IView next to this namespace without qualifying it.)</summary>
    public interface IExternalForm
    {
        void SetParentWindow(object argParentWindow);
        void ParentWindowCreated();
        void ParentWindowDestroyed();
        void GetBounds(ref int argLeft, ref int argTop, ref int argWidth, ref int argHeight);
        string GetCaption();
        uint GetHandle();
        void Hide();
        void SetBounds(int argLeft, int argTop, int argWidth, int argHeight);
        void SetFocus();
        void Show();
        void FocusFirstTabStop();
    }

    /// <summary>The host window that holds an external form.</summary>
    public interface IExternalFormHolder
    {
        object Internal_GetParentWindow();
        void SetDialogHandle(object argHandle);
        void UpdateCaption();
    }

    public static class IExternalFormHolderHelper
    {
        /// <summary>The holder's native window, as the holder passes it (a handle value).</summary>
        public static object GetParentWindow(this IExternalFormHolder h) => h.Internal_GetParentWindow();
    }

    /// <summary>The view the host shows at the moment, and the document it shows.</summary>
    public interface IServerView
    {
        IServerDocument GetOwnerDocument();
    }

    /// <summary>The host's GUI manager.</summary>
    public interface IGUIManager
    {
        /// <summary>Starts a drag of the given object (an IDragDropVaultComponent).</summary>
        void BeginDragDrop(object argDragDropObject);
    }

    /// <summary>The host's connection to the vendor's portal.</summary>
    public interface IDXPAltiumPortal
    {
        string PortalSessionHandle();
    }

    /// <summary>The host's Windows API declarations.</summary>
    public static class WindowsAPI
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }

    /// <summary>A host form with a help button.</summary>
    public class FormWithHelp : Form { }

    /// <summary>The vault-data module's item popup menu (add new item, export, navigate to).</summary>
    public interface IEDesignData_VaultAspectItemsPopup
    {
        void AddNavigateToMenuItem(string argCaption);
        void ShowPopupEx(int argX, int argY, INotificationTransmiter argTransmitter, object argExportDataProvider,
            IEDMS_Vault argVault, IULB_Folder argFolder, IInterfaceList argItems, IInterfaceList argRevisions,
            bool argIsFolderView, bool argAllowEditing, bool argAllowPlace, bool argIsSimpleMode, string argContentTypeFilter);
        void CreateAndEditItem(IEDMS_Vault argVault, IULB_Folder argFolder, string argContentTypeGUID, object argFolderDetailsFrame);
    }

    /// <summary>What a vault action did; the code IVEN_Revision_VaultAction carries.</summary>
    public enum TVaultActionNotification
    {
        EAct_ItemCreate,
        EAct_ItemMove,
        EAct_ItemRollback,
        EAct_LCUndo,
        EAct_ItemPermanentDelete
    }

    public static class IVEN_Revision_VaultActionHelper
    {
        public static TVaultActionNotification GetAction(this IVEN_Revision_VaultAction n) => (TVaultActionNotification)n.Internal_GetAction();
    }
}
