using System;
using DXP;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// Display row for a lifecycle change request task, flattening the task's fields to strings.
    /// </summary>
    public class TaskLifeCycleRequestsBase : TaskItem
    {


        public string Folder { get; set; }
        public string ItemHrid { get; set; }
        public string RevisionHrid { get; set; }
        public string ProcessedAt { get; set; }
        public string ProcessedBy { get; set; }


        public string Status { get; set; }
        public string Transition { get; set; }

        public string ActionForward { get; set; }
        public string ActionBackward { get; set; }

        public IEDMS_TaskLifeCycleRequestExt Task { get; private set; }

        /// <summary>
        /// Parameterless constructor leaves Task null.
        /// </summary>
        public TaskLifeCycleRequestsBase() { }
        public TaskLifeCycleRequestsBase(IEDMS_TaskLifeCycleRequestExt loopTask)
        {
            Guid = loopTask.GetGUID();
            Folder = loopTask.GetFolderHRID();

            ItemHrid = loopTask.GetItemHRID();
            RevisionHrid = loopTask.GetObjectHRID();

            // Dates that cannot be converted show as an empty string rather than a default date.
            var tmpDate = ConvertToDateTime(loopTask.GetLastModifiedAt());
            ProcessedAt = tmpDate.HasValue ? tmpDate.Value.ToString(DefaultTimeFormat) : string.Empty;
            ProcessedBy = loopTask.GetLastModifiedByName();

            CreatedBy = loopTask.GetCreatedByName();
            tmpDate = ConvertToDateTime(loopTask.GetCREATEDAT());
            CreatedAt = tmpDate.HasValue ? tmpDate.Value.ToString(DefaultTimeFormat) : string.Empty;

            Status = loopTask.GetTaskStateHRID();
            Transition = loopTask.GetTransitionHRID();
            Description = loopTask.GetDescription();
            Task = loopTask;
        }
    }

    /// <summary>
    /// Adds the captions for the forward and backward actions offered on the request.
    /// </summary>
    public class TaskLifeCycleRequestsWrapper : TaskLifeCycleRequestsBase
    {
        public TaskLifeCycleRequestsWrapper(IEDMS_TaskLifeCycleRequestExt loopTask, string actionForwardCaption, string actionBackwardCaption)
            : base(loopTask)
        {
            ActionForward = actionForwardCaption;
            ActionBackward = actionBackwardCaption;
        }
    }
}
