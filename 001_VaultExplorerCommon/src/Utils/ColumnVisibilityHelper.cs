/*
 * Decides which item fields stay out of user-facing column lists, using a fixed list of internal
 * field names.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// <see cref="EditColumnsMultiDlg.SetupTables"/>
    /// </summary>
    public static class ColumnVisibilityHelper
    {
        private static readonly List<string> hiddenColumnFields = new List<string>()
        {
            "ReleaseNote",
            "LifeCycle",
            "ItemGUID",
            "LifeCycleStateGUID",
            "AncestorRevisionGUID",
            "AncestorItemRevisionGUID",
            "SourceVaultGUID",
            "SourceGUID",
            "ContentTypeGUID",
            "FolderGUID",
            "RevisionNamingSchemeGUID",
            "CreatedByGUID",
            "UpdatedByGUID",
            "MainFilename"
        };

        public static bool IsVisibleForUser(string fieldName)
        {
            return !IsHiddenForUser(fieldName);
        }

        public static bool IsHiddenForUser(string fieldName)
        {
            // Uses an exact, case-sensitive match against the list; any other name, including
            // null, counts as visible.
            return hiddenColumnFields.Contains(fieldName);
        }
    }
}
