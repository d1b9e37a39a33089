/*
 * Maps task action kinds to their localized resource names and back.
 */
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Utils
{
    public static class ActionTypeHelper
    {
        /// <summary>
        /// Request maps to the Create resource name. All names are read from resources once, when
        /// the class is first used.
        /// </summary>
        private static Dictionary<TaskActionType, string> taskActionKindNames = new Dictionary<TaskActionType, string>()
        {
            { TaskActionType.Unknown, Resources.TaskActionKindName_Unknown },
            { TaskActionType.Request, Resources.TaskActionKindName_Create },
            { TaskActionType.Cancel, Resources.TaskActionKindName_Cancel },
            { TaskActionType.Remind, Resources.TaskActionKindName_Remind },
            { TaskActionType.Approve, Resources.TaskActionKindName_Approve },
            { TaskActionType.Reject, Resources.TaskActionKindName_Reject }
        };

        /// <summary>
        /// A kind missing from the table returns the empty string.
        /// </summary>
        public static string GetActionName(TaskActionType kind)
        {
            string result;
            return taskActionKindNames.TryGetValue(kind, out result) ? result : string.Empty;
        }

        public static TaskActionType GetActionKind(string kind)
        {
            // Reverse lookup by substring: returns the key of the first entry whose name contains
            // kind, or default(TaskActionType) when no name does.
            return taskActionKindNames.FirstOrDefault(item => item.Value.Contains(kind)).Key;
        }
    }
}
