// Stand-in for the host's server manager (EDP.Utils.GetDXPServerManager) with its task service,
// event service and discovery service: tasks, their attributes and stream entries are filled by
// the caller; approve, reject and cancel change a task's state, searches filter, sort and page
// the tasks, and posted events are kept for the caller to read.
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;

namespace HostStandIn
{
    /// <summary>
    /// Tasks are kept in a TaskStore whose list the caller fills, each task with its own attribute
    /// lists and a stream of entries. Approve, reject and cancel all go through one step that
    /// changes only an active task: approve and reject both set it to completed, and cancel sets it
    /// to cancelled. That step stamps the task with the current user's name and adds a stream entry
    /// with the note. A lifecycle search filters by task type and, when asked, keeps only tasks the
    /// current user created or is assigned to. It then sorts by one of four named fields and fails
    /// on any other field name. It records the total before paging and returns one page, or every
    /// match when ItemsPerPage is below 1. EventService keeps posted events only for channels
    /// registered beforehand, matching names without regard to case. ServerManager holds the task,
    /// event, vault and discovery services, and Install stores it in EDP.Utils.DXPServerManager.
    /// </summary>
    public class HostTaskAttribute : IEDMS_TaskAttribute
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public HostTaskAttribute(string guid, string hrid) { GUID = guid; HRID = hrid; }
        public string GetGUID() => GUID;
        public string GetHRID() => HRID;
    }

    public class HostTaskAttributeList : IndexedList<HostTaskAttribute>, IEDMS_TaskAttributeList
    {
        public IEDMS_TaskAttribute GetAttribute(int argIndex) => this[argIndex];
    }

    public class HostTaskStreamItem : IEDMS_TaskStreamItem
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public string TaskGUID { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public string CreatedByName { get; set; }
        public string Text { get; set; }
        public string GetGUID() => GUID;
        public string GetTaskGUID() => TaskGUID;
        public double GetCREATEDAT() => CreatedAt.ToOADate();
        public string GetCreatedByName() => CreatedByName;
        public string GetText() => Text;
    }

    public class HostTaskStreamList : IndexedList<IEDMS_TaskStreamItem>, IEDMS_TaskStreamList { }

    /// <summary>A life-cycle or part-request task. Times are UTC.</summary>
    public class HostTask : IEDMS_TaskLifeCycleRequestExt
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public TTaskType TaskType { get; set; } = TTaskType.TTaskType_EDMS_TASK_LIFECYCLE;
        public string Description { get; set; }
        public string CreatedByGUID { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public DateTime LastModifiedAt { get; set; } = DateTime.UtcNow;
        public string LastModifiedByName { get; set; }
        public TTaskStateType State { get; set; } = TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE;
        public string StateHRID { get; set; } = "Active";
        /// <summary>The users the task waits on; with the creator, they are the users the task is "for".</summary>
        public List<string> AssigneeGUIDs { get; } = new List<string>();
        public string FolderHRID { get; set; }
        public string ItemHRID { get; set; }
        public string ObjectHRID { get; set; }
        public string TransitionHRID { get; set; }
        public HostTaskAttributeList SystemParameters { get; } = new HostTaskAttributeList();
        public HostTaskAttributeList Parameters { get; } = new HostTaskAttributeList();
        public HostTaskStreamList Stream { get; } = new HostTaskStreamList();

        public string GetGUID() => GUID;
        public string GetDescription() => Description;
        public string GetCreatedByGUID() => CreatedByGUID;
        public string GetCreatedByName() => CreatedByName;
        public double GetCREATEDAT() => CreatedAt.ToOADate();
        public double GetLastModifiedAt() => LastModifiedAt.ToOADate();
        public string GetLastModifiedByName() => LastModifiedByName;
        public TTaskStateType GetTaskState() => State;
        public string GetTaskStateHRID() => StateHRID;
        public IEDMS_TaskAttributeList GetSystemParameters() => SystemParameters;
        public IEDMS_TaskAttributeList GetParameters() => Parameters;
        public string GetFolderHRID() => FolderHRID;
        public string GetItemHRID() => ItemHRID;
        public string GetObjectHRID() => ObjectHRID;
        public string GetTransitionHRID() => TransitionHRID;

        public HostTaskStreamItem AddStreamEntry(string text, string createdByName)
        {
            var entry = new HostTaskStreamItem { TaskGUID = GUID, Text = text, CreatedByName = createdByName };
            Stream.Add(entry);
            return entry;
        }
    }

    /// <summary>What a task search asks for; the service sets the total of matching tasks.</summary>
    public class HostTaskSearchParams : IEDMS_TaskSearchParams
    {
        public bool ForCurrentUser { get; set; }
        public string SortField { get; set; }
        /// <summary>Below 1 means all on one page.</summary>
        public int ItemsPerPage { get; set; } = -1;
        public int PageIndex { get; set; }
        public TTaskType? TaskType { get; set; }
        public int TotalRecords { get; set; }

        public void SetForCurrentUser(bool argValue) => ForCurrentUser = argValue;
        public void SetSortField(string argValue) => SortField = argValue;
        public void SetItemsPerPage(int argValue) => ItemsPerPage = argValue;
        public void SetPageIndex(int argValue) => PageIndex = argValue;
        public void SetTaskType(TTaskType argValue) => TaskType = argValue;
        public int GetTotalRecords() => TotalRecords;
    }

    /// <summary>The task service: the caller fills Tasks and names the current user.</summary>
    public class TaskStore : IEDMS_TaskService
    {
        private readonly object gate = new object();
        public List<HostTask> Tasks { get; } = new List<HostTask>();
        public string CurrentUserGUID { get; set; }
        public string CurrentUserName { get; set; }

        public HostTask Add(HostTask task)
        {
            lock (gate) Tasks.Add(task);
            return task;
        }

        public HostTask Find(string guid)
        {
            lock (gate) return Tasks.FirstOrDefault(t => Record.Same(t.GUID, guid));
        }

        public bool GetTaskStream(string argTaskGUID, out IEDMS_TaskStreamList argTaskStream, out string argErrorMsg)
        {
            argTaskStream = null;
            var task = Find(argTaskGUID);
            if (task == null) { argErrorMsg = $"Task {argTaskGUID} not found."; return false; }
            var list = new HostTaskStreamList();
            lock (gate) list.AddRange(task.Stream);
            argTaskStream = list;
            argErrorMsg = string.Empty;
            return true;
        }

        public bool ApproveTask(string argTaskGUID, string argNote, out string argErrorMsg) =>
            Finish(argTaskGUID, argNote, TTaskStateType.TTaskStateType_EDMS_TASK_COMPLETED, "Approved", out argErrorMsg);

        public bool RejectTask(string argTaskGUID, string argNote, out string argErrorMsg) =>
            Finish(argTaskGUID, argNote, TTaskStateType.TTaskStateType_EDMS_TASK_COMPLETED, "Rejected", out argErrorMsg);

        public bool CancelTask(string argTaskGUID, string argNote, out string argErrorMsg) =>
            Finish(argTaskGUID, argNote, TTaskStateType.TTaskStateType_EDMS_TASK_CANCELED, "Canceled", out argErrorMsg);

        /// <summary>Only an active task can be finished; the note goes to the task's stream.</summary>
        private bool Finish(string guid, string note, TTaskStateType state, string stateHRID, out string errorMsg)
        {
            var task = Find(guid);
            if (task == null) { errorMsg = $"Task {guid} not found."; return false; }
            lock (gate)
            {
                if (task.State != TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE) { errorMsg = $"Task {guid} is not active."; return false; }
                task.State = state;
                task.StateHRID = stateHRID;
                task.LastModifiedAt = DateTime.UtcNow;
                task.LastModifiedByName = CurrentUserName;
                task.AddStreamEntry(string.IsNullOrEmpty(note) ? stateHRID : stateHRID + ": " + note, CurrentUserName);
            }
            errorMsg = string.Empty;
            return true;
        }

        public bool GetLifecycleTasks(out IInterfaceList argTasks, out string argErrorMsg, ref IEDMS_TaskSearchParams argSearchParams)
        {
            argTasks = null;
            if (!(argSearchParams is HostTaskSearchParams search)) { argErrorMsg = "No search parameters."; return false; }
            List<HostTask> found;
            lock (gate)
                found = Tasks.Where(t => (search.TaskType == null || t.TaskType == search.TaskType) &&
                                         (!search.ForCurrentUser || IsFor(t, CurrentUserGUID))).ToList();
            if (!string.IsNullOrEmpty(search.SortField))
            {
                Func<HostTask, object> key = SortKey(search.SortField);
                if (key == null) { argErrorMsg = $"Unknown sort field {search.SortField}."; return false; }
                found = found.OrderBy(key).ToList();
            }
            search.TotalRecords = found.Count;
            var page = search.ItemsPerPage < 1 ? found : found.Skip(Math.Max(0, search.PageIndex) * search.ItemsPerPage).Take(search.ItemsPerPage);
            var list = new InterfaceList();
            foreach (var task in page) list.Add(task);
            argTasks = list;
            argErrorMsg = string.Empty;
            return true;
        }

        public IEDMS_TaskSearchParams CreateSearchParams() => new HostTaskSearchParams();

        private static bool IsFor(HostTask task, string userGuid) =>
            !string.IsNullOrEmpty(userGuid) &&
            (Record.Same(task.CreatedByGUID, userGuid) || task.AssigneeGUIDs.Any(a => Record.Same(a, userGuid)));

        private static Func<HostTask, object> SortKey(string field)
        {
            switch (field)
            {
                case "CreatedAt": return t => t.CreatedAt;
                case "LastModifiedAt": return t => t.LastModifiedAt;
                case "Description": return t => t.Description;
                case "State": return t => t.StateHRID;
                default: return null;
            }
        }
    }

    /// <summary>One event posted on a channel.</summary>
    public class PostedEvent
    {
        public string Channel { get; set; }
        public string Data { get; set; }
        public int Flags { get; set; }
    }

    /// <summary>The event-distribution service: channels must be registered before events are posted to them.</summary>
    public class EventService : IEDMS_EDS
    {
        private readonly object gate = new object();
        public HashSet<string> Channels { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public List<PostedEvent> Posted { get; } = new List<PostedEvent>();

        public bool RegisterEventChannel(string argChannel, out string argErrorMsg)
        {
            if (string.IsNullOrEmpty(argChannel)) { argErrorMsg = "No channel name."; return false; }
            lock (gate) Channels.Add(argChannel);
            argErrorMsg = string.Empty;
            return true;
        }

        public bool PostEvents(string argChannel, ADStrings argEvents, int argFlags, out string argErrorMsg)
        {
            lock (gate)
            {
                if (argChannel == null || !Channels.Contains(argChannel)) { argErrorMsg = $"Channel {argChannel} is not registered."; return false; }
                for (var i = 0; i < argEvents.GetCount(); i++)
                    Posted.Add(new PostedEvent { Channel = argChannel, Data = argEvents.GetItem(i), Flags = argFlags });
            }
            argErrorMsg = string.Empty;
            return true;
        }
    }

    /// <summary>The server manager; Install() makes it the one EDP.Utils hands out.</summary>
    public class ServerManager : IEDMS_DXPServerManager
    {
        /// <summary>Null stands for a server without a task service.</summary>
        public TaskStore Tasks { get; set; } = new TaskStore();
        public EventService Events { get; } = new EventService();
        public IEDMS_Vault EnterpriseVault { get; set; }
        public DiscoveryService Discovery { get; } = new DiscoveryService();

        public ServerManager Install()
        {
            EDP.Utils.DXPServerManager = this;
            return this;
        }

        public IEDMS_TaskService GetTaskService() => Tasks;
        public IEDMS_EDS GetEDS() => Events;
        public IEDMS_Vault GetEnterpriseVault() => EnterpriseVault;
        public IEDMS_DiscoveryService GetDiscoveryService() => Discovery;
    }

    /// <summary>The service URLs the server advertises; empty until the caller sets them.</summary>
    public class DiscoveryService : IEDMS_DiscoveryService
    {
        public string LibraryHealthUrl { get; set; } = string.Empty;
        public string ProjectsUrl { get; set; } = string.Empty;
        public string LibraryHealthServiceUrl() => LibraryHealthUrl;
        public string ProjectsServiceUrl() => ProjectsUrl;
    }
}
