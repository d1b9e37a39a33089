/*
 * Represents one entry of a task's stream. The wrapper copies the entry's GUID, owning task GUID,
 * author and text (as the description), and formats the creation time, or leaves it empty when
 * conversion gives no value.
 */
using DXP;
using System;

namespace VaultExplorer.Common.Classes
{
    public class TaskStreamItem : TaskItem
    {
        public string TaskGuid { get; set; }
        public string ParentGuid { get; set; }

        public TaskStreamItem() { }
    }

    public class TaskStreamItemWrapper : TaskStreamItem
    {
        public TaskStreamItemWrapper(IEDMS_TaskStreamItem item)
        {
            Guid = item.GetGUID();
            TaskGuid = item.GetTaskGUID();
            var tmpDate = ConvertToDateTime(item.GetCREATEDAT());
            CreatedAt = tmpDate.HasValue ? tmpDate.Value.ToString(DefaultTimeFormat) : string.Empty;
            CreatedBy = item.GetCreatedByName();
            Description = item.GetText();
        }
    }
}
