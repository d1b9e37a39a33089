// Stand-in for the host program's SDK: the notifications that vault-explorer panes send each other
// through the host (IVEN_*), and the objects that transmit and broadcast them. The IIDs are the
// ones the callers query for.
using System.Runtime.InteropServices;

namespace DXP
{
    /// <summary>Base of the host's coded notifications.</summary>
    public abstract class BaseNotification : SupportService
    {
        protected BaseNotification(string argCode, object argSender) { }
    }

    public interface IVaultExplorerNotification
    {
        object Internal_GetSender();
        object Internal_GetVault();
        string GetParameters();
        object Internal_GetContext();
    }

    public static class IVaultExplorerNotificationHelper
    {
        public static IEDMS_Vault GetVault(this IVaultExplorerNotification n) => n.Internal_GetVault() as IEDMS_Vault;
        public static IEDM_AsyncContext GetContext(this IVaultExplorerNotification n) => n.Internal_GetContext() as IEDM_AsyncContext;
    }

    [Guid("88A7CE93-3B03-4EF1-B46D-3935F8DFB88E")]
    public interface IVEN_Folder_ItemsSelectionChanged : IVaultExplorerNotification
    {
        object Internal_GetItem();
        object Internal_GetRevision();
    }

    public static class IVEN_Folder_ItemsSelectionChangedHelper
    {
        public static IULB_Item GetItem(this IVEN_Folder_ItemsSelectionChanged n) => n.Internal_GetItem() as IULB_Item;
        public static IULB_ItemRevision GetRevision(this IVEN_Folder_ItemsSelectionChanged n) => n.Internal_GetRevision() as IULB_ItemRevision;
    }

    [Guid("9B98BD01-6206-44C2-A710-C15B504FA2E0")]
    public interface IVEN_Folder_Refresh : IVaultExplorerNotification { }

    [Guid("BDC189C3-F7D7-4B06-90B1-D0BF8E88EFDA")]
    public interface IVEN_AddFolderListToForceRefresh : IVaultExplorerNotification
    {
        bool AddFoldersToList(object foldersList);
    }

    [Guid("4DDC2865-838D-4FE3-B460-1740E26DC411")]
    public interface IVEN_Folder_ItemsLoaded : IVaultExplorerNotification
    {
        int GetTotalItemsCount();
        int GetCurrentPageItemsCount();
        int GetCurrentPage();
    }

    [Guid("36DC6CD3-ECAF-4FDB-8A2D-EBA5C3368D40")]
    public interface IVEN_Folder_EmptyView : IVaultExplorerNotification { }

    [Guid("8198B856-844C-46A0-AA91-72DA4F315F42")]
    public interface IVEN_AddNavigationWayPoint : IVaultExplorerNotification { }

    [Guid("A99214F3-065B-4D4A-B393-A452549564C8")]
    public interface IVEN_Manager_RefreshView : IVaultExplorerNotification { }

    [Guid("02A1067F-8D08-4C0E-9C85-F560BBC8B4D1")]
    public interface IVEN_Manager_SaveState : IVaultExplorerNotification { }

    [Guid("7BE16A31-BA0E-4B34-BAC3-AE1B2B46C9DD")]
    public interface IVEN_Revision_VaultAction : IVaultExplorerNotification
    {
        int Internal_GetAction();
    }

    [Guid("B46081AF-112A-4327-8B59-DC10EC6A59B7")]
    public interface IVEN_Folder_ItemsDblClick : IVaultExplorerNotification { }

    [Guid("99F6D175-0E35-4059-B101-E719F8E99EF3")]
    public interface IVEN_Revision_RefreshFolder : IVaultExplorerNotification { }

    [Guid("96AE28B6-2820-45EC-852D-B75F3A70AE32")]
    public interface IVEN_Folder_ItemRevisionPlace : IVaultExplorerNotification
    {
        object Internal_GetItem();
        object Internal_GetRevision();
    }

    public interface IValidateStateTransitionNotificationEx
    {
        object Internal_GetRevision();
        object Internal_GetVault();
        string GetParameters();
        bool GetValid();
        void SetValid(bool argValue);
        string GetNote();
        void SetNote(string argValue);
    }

    public interface IVEN_Broadcaster
    {
        void BroadcastNotification(object argNotification);
    }

    public interface INotificationTransmiter
    {
        void TransmitToManager(object argNotification);
        void TransmitToSubscribers(object argNotification);
        void SetNotificationManager(object argNotificationManager);
    }
}
