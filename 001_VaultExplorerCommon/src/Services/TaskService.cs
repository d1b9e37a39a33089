/*
 * Runs task lifecycle actions for the current user against the DXP server's task service. It reads
 * a task's stream, searches lifecycle tasks page by page, and approves, rejects, cancels or sends
 * a reminder after a confirmation dialog. The server manager is fetched once and cached, while the
 * task service is requested from it on every use. Calls made while either is unavailable return
 * null or false with an empty error message. Reminders go through the event service, posted as a
 * JSON event on a named channel.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Text;
using System.Web;
using DXP;
using EDP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Properties;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Services
{
    [Export(typeof(ITaskService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class TaskService : ITaskService
    {
        private IEDMS_DXPServerManager serverManager;

        public IEDMS_TaskStreamList GetTaskStream(IEDMS_TaskLifeCycleRequestExt task, out string errorMsg)
        {
            IEDMS_TaskStreamList taskStreamList = null;
            errorMsg = string.Empty;

            if (task != null)
            {
                // With a null task or no task service the result stays null and errorMsg stays
                // empty.
                EDMSTaskService?.GetTaskStream(task.GetGUID(), out taskStreamList, out errorMsg);
            }

            return taskStreamList;
        }

        public bool ExecuteTaskAction(IEDMS_TaskLifeCycleRequestExt task, TaskActionType taskActionType, out string errorMsg)
        {
            bool isCompleted = false;
            errorMsg = string.Empty;

            if (task != null)
            {
                var taskSerivce = EDMSTaskService;
                // Actions run only on an active task with an action type other than None;
                // otherwise the method returns false without asking the user.
                if (taskSerivce != null && TaskActionType.None != taskActionType &&
                    task.GetTaskState() == DXP.TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE)
                {
                    // The user's note is limited to 1024 characters and is sent with the action;
                    // answering No returns false before any server call.
                    if (!Dialogs.CallConfirmNoYesWithNoteEx(
                            string.Format(Resources.Text_AreYouSureToDo, taskActionType),
                            Resources.Text_Note,
                            out var taskActionNote,
                            1024))
                    {
                        return false;
                    }

                    switch (taskActionType)
                    {
                        case TaskActionType.Request:
                            break;

                        case TaskActionType.Approve:
                            isCompleted = taskSerivce.ApproveTask(task.GetGUID(), taskActionNote, out errorMsg);
                            break;

                        case TaskActionType.Reject:
                            isCompleted = taskSerivce.RejectTask(task.GetGUID(), taskActionNote, out errorMsg);
                            break;

                        case TaskActionType.Cancel:
                            isCompleted = taskSerivce.CancelTask(task.GetGUID(), taskActionNote, out errorMsg);
                            break;

                        case TaskActionType.Remind:
                            isCompleted = TaskRemind(task, taskActionNote, out errorMsg);
                            break;

                        // Any other action type sets a not-supported message and returns false.
                        default:
                            errorMsg = string.Format(Resources.Text_TaskActionNotSupported, taskActionType);
                            break;
                    }
                }
            }

            return isCompleted;
        }

        public IInterfaceList GetLifecycleTasks(ref IEDMS_TaskSearchParams searchParams, out string errorMsg)
        {
            IInterfaceList interfaceList = null;
            errorMsg = string.Empty;

            var taskService = EDMSTaskService;
            taskService?.GetLifecycleTasks(out interfaceList, out errorMsg, ref searchParams);

            return interfaceList;
        }

        public IEDMS_TaskSearchParams CreateAndInitSearchParams(FolderItemsShowPageInfo page, TTaskType taskType)
        {
            var taskService = EDMSTaskService;
            var taskSearchParams = taskService?.CreateSearchParams();
            // Results are limited to the current user and sorted by creation time; page.Size
            // becomes items per page and page.Number the page index.
            if (taskSearchParams != null)
            {
                taskSearchParams.SetForCurrentUser(true);
                taskSearchParams.SetSortField("CreatedAt");
                taskSearchParams.SetItemsPerPage(page.Size);
                taskSearchParams.SetPageIndex(page.Number);
                taskSearchParams.SetTaskType(taskType);
            }

            return taskSearchParams;
        }

        private bool TaskRemind(IEDMS_TaskLifeCycleRequestExt task, string note, out string errorMsg)
        {
            bool isCompleted = false;
            errorMsg = string.Empty;

            var edmsEDS = ServerManager?.GetEDS();
            // The channel is registered first, and the event is built and posted only when
            // registration left errorMsg empty; without an event service the method returns false
            // with no message.
            edmsEDS?.RegisterEventChannel("VaultEventsChannel", out errorMsg);
            if (edmsEDS != null && string.IsNullOrEmpty(errorMsg))
            {
                // The timestamp is UTC in invariant culture: two-digit day, abbreviated month
                // name, two-digit year and 24-hour time.
                string createdAt = DateTime.UtcNow.ToString("dd-MMM-yy HH:mm", CultureInfo.InvariantCulture);

                // Only the note is escaped with JavaScriptStringEncode, so quotes, backslashes and
                // line breaks the user typed stay inside the Message string; the GUIDs are
                // appended as returned.
                var eventJson = new StringBuilder()
                    .Append("{\"Action\":\"RemindApprovalRequest")
                    .Append("\", \"TaskGuid\":\"").Append(task.GetGUID())
                    .Append("\", \"CreatedByGuid\":\"").Append(task.GetCreatedByGUID())
                    .Append("\", \"CreatedAt\":\"").Append(createdAt)
                    .Append("\", \"Message\":\"").Append(HttpUtility.JavaScriptStringEncode(note))
                    .Append("\"}")
                    .ToString();

                var events = new ADStrings();
                events.Add(eventJson);
                edmsEDS.PostEvents("VaultEventsChannel", events, 0, out errorMsg);

                isCompleted = string.IsNullOrEmpty(errorMsg);
            }

            return isCompleted;
        }

        private IEDMS_TaskService EDMSTaskService => ServerManager?.GetTaskService();

        /// <summary>
        /// The ??= keeps the first non-null manager, and a null result is requested again on the
        /// next access.
        /// </summary>
        private IEDMS_DXPServerManager ServerManager =>
            serverManager ??= EDP.Utils.GetDXPServerManager();
    }
}
