/*
 * Lifecycle task operations. They fetch a task's stream, run an action on a task, list tasks, and
 * build search parameters from page info. Errors come back as text in out parameters, and the
 * search parameters are passed by ref, so a call may replace them.
 */
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.Interfaces
{
    public interface ITaskService
    {
        IEDMS_TaskStreamList GetTaskStream(IEDMS_TaskLifeCycleRequestExt argTask, out string errorMsg);
        bool ExecuteTaskAction(IEDMS_TaskLifeCycleRequestExt argTask, TaskActionType taskActionType, out string errorMs);
        IInterfaceList GetLifecycleTasks(ref IEDMS_TaskSearchParams searchParams, out string argErrorMsg);
        IEDMS_TaskSearchParams CreateAndInitSearchParams(FolderItemsShowPageInfo pageInfo, TTaskType taskType);
    }
}
