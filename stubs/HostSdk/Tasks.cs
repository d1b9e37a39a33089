// Stand-in for the host program's SDK: the server manager and its services (tasks, event
// channels, discovery), and the task records.
namespace DXP
{
    public enum TTaskType
    {
        TTaskType_EDMS_TASK_LIFECYCLE
    }

    public enum TTaskStateType
    {
        TTaskStateType_EDMS_TASK_ACTIVE,
        TTaskStateType_EDMS_TASK_COMPLETED,
        TTaskStateType_EDMS_TASK_CANCELED
    }

    public interface IEDMS_TaskAttribute
    {
        string GetGUID();
        string GetHRID();
    }

    public interface IEDMS_TaskAttributeList
    {
        int GetCount();
        IEDMS_TaskAttribute GetAttribute(int argIndex);
    }

    public interface IEDMS_TaskExt
    {
        string GetGUID();
        string GetDescription();
        string GetCreatedByGUID();
        string GetCreatedByName();
        double GetCREATEDAT();
        double GetLastModifiedAt();
        string GetLastModifiedByName();
        TTaskStateType GetTaskState();
        string GetTaskStateHRID();
        IEDMS_TaskAttributeList GetSystemParameters();
        IEDMS_TaskAttributeList GetParameters();
    }

    public interface IEDMS_TaskLifeCycleRequestExt : IEDMS_TaskExt
    {
        string GetFolderHRID();
        string GetItemHRID();
        string GetObjectHRID();
        string GetTransitionHRID();
    }

    public interface IEDMS_TaskStreamItem
    {
        string GetGUID();
        string GetTaskGUID();
        double GetCREATEDAT();
        string GetCreatedByName();
        string GetText();
    }

    public interface IEDMS_TaskStreamList
    {
        int GetCount();
        IEDMS_TaskStreamItem GetItem(int argIndex);
    }

    public static class IEDMS_TaskStreamListHelper
    {
        public static IEDMS_TaskStreamItem GetStreamItem(this IEDMS_TaskStreamList l, int i) => l.GetItem(i);
    }

    public interface IEDMS_TaskSearchParams
    {
        void SetForCurrentUser(bool argValue);
        void SetSortField(string argValue);
        void SetItemsPerPage(int argValue);
        void SetPageIndex(int argValue);
        void SetTaskType(TTaskType argValue);
        int GetTotalRecords();
    }

    public interface IEDMS_TaskService
    {
        bool GetTaskStream(string argTaskGUID, out IEDMS_TaskStreamList argTaskStream, out string argErrorMsg);
        bool ApproveTask(string argTaskGUID, string argNote, out string argErrorMsg);
        bool RejectTask(string argTaskGUID, string argNote, out string argErrorMsg);
        bool CancelTask(string argTaskGUID, string argNote, out string argErrorMsg);
        bool GetLifecycleTasks(out IInterfaceList argTasks, out string argErrorMsg, ref IEDMS_TaskSearchParams argSearchParams);
        IEDMS_TaskSearchParams CreateSearchParams();
    }

    /// <summary>The host's event-distribution service.</summary>
    public interface IEDMS_EDS
    {
        bool RegisterEventChannel(string argChannel, out string argErrorMsg);
        bool PostEvents(string argChannel, ADStrings argEvents, int argFlags, out string argErrorMsg);
    }

    public interface IEDMS_DiscoveryService
    {
        string LibraryHealthServiceUrl();
        string ProjectsServiceUrl();
    }

    public interface IEDMS_DXPServerManager
    {
        IEDMS_TaskService GetTaskService();
        IEDMS_EDS GetEDS();
        IEDMS_Vault GetEnterpriseVault();
        IEDMS_DiscoveryService GetDiscoveryService();
    }

    public static class IEDMS_DXPServerManagerHelper
    {
        public static IEDMS_TaskService GetTaskService(this IEDMS_DXPServerManager m) => m.GetTaskService();
        public static IEDMS_DiscoveryService GetDiscoveryService(this IEDMS_DXPServerManager m) => m.GetDiscoveryService();
    }

    public interface IEDMS_SearchTemplatesService
    {
        bool LoadSearchTemplates(bool argForceRefresh, out string argErrorMsg);
    }
}
