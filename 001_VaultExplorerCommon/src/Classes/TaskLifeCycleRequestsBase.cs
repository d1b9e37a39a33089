/*
 * Flattens a vault lifecycle-request task into string properties for display. The base constructor
 * copies the GUID, the folder, item and revision HRIDs, the status, transition and description,
 * and the creator and last modifier names. It formats the created and last-modified timestamps
 * with the shared time format, or leaves them empty when conversion gives no value. The wrapper
 * adds forward and backward action captions supplied by the caller.
 */
using System;
using DXP;

namespace VaultExplorer.Common.Classes
{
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

        /// <summary>
        /// Holds the task passed to the constructor. It stays null after the parameterless
        /// constructor.
        /// </summary>
        public IEDMS_TaskLifeCycleRequestExt Task { get; private set; }

        public TaskLifeCycleRequestsBase() { }
        public TaskLifeCycleRequestsBase(IEDMS_TaskLifeCycleRequestExt task)
        {
            Guid = task.GetGUID();
            Folder = task.GetFolderHRID();

            ItemHrid = task.GetItemHRID();
            // The revision HRID comes from the task's object HRID, not from a separate revision
            // getter.
            RevisionHrid = task.GetObjectHRID();

            var tmpDate = ConvertToDateTime(task.GetLastModifiedAt());
            ProcessedAt = tmpDate.HasValue ? tmpDate.Value.ToString(DefaultTimeFormat) : string.Empty;
            ProcessedBy = task.GetLastModifiedByName();

            CreatedBy = task.GetCreatedByName();
            tmpDate = ConvertToDateTime(task.GetCREATEDAT());
            CreatedAt = tmpDate.HasValue ? tmpDate.Value.ToString(DefaultTimeFormat) : string.Empty;

            Status = task.GetTaskStateHRID();
            Transition = task.GetTransitionHRID();
            Description = task.GetDescription();
            Task = task;
        }
    }

    public class TaskLifeCycleRequestsWrapper : TaskLifeCycleRequestsBase
    {
        public TaskLifeCycleRequestsWrapper(IEDMS_TaskLifeCycleRequestExt task, string actionForwardCaption, string actionBackwardCaption)
            : base(task)
        {
            ActionForward = actionForwardCaption;
            ActionBackward = actionBackwardCaption;
        }
    }
}
