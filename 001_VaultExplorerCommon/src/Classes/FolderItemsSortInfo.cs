/*
 * Describes a sort on one column as a column name, an optional column type and an order text of
 * "asc" or "desc", built from either of two sort direction enums.
 */
namespace VaultExplorer.Common.Classes
{
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using VaultExplorer.Common.Constants;

    [ComVisible(false)]
    public struct FolderItemsSortInfo
    {
        public const string SortOrderAscending = "asc";
        public const string SortOrderDescending = "desc";

        public FolderItemsSortInfo(string fieldName, ListSortDirection sortDirection)
        {
            // Assigning default first sets every backing field, ColumnType included as null,
            // before the properties are written, as struct constructors require.
            this = default(FolderItemsSortInfo);
            ColumnName = fieldName;
            Order = sortDirection == ListSortDirection.Ascending
                ? SortOrderAscending
                : SortOrderDescending;
        }

        public FolderItemsSortInfo(string fieldName, GridColumnSortOrder sortDirection)
        {
            this = default(FolderItemsSortInfo);
            ColumnName = fieldName;
            // Only Descending maps to desc; every other value sorts ascending.
            Order = sortDirection == GridColumnSortOrder.Descending
                ? SortOrderDescending
                : SortOrderAscending;
        }

        public string ColumnName { get; set; }

        public string ColumnType { get; set; }

        public string Order { get; set; }

        /// <summary>
        /// ColumnType takes part only when testType is true.
        /// </summary>
        public bool EqualTo(FolderItemsSortInfo other, bool testType = false)
            => ColumnName == other.ColumnName
            && Order == other.Order
            && (!testType
            || ColumnType == other.ColumnType);

        public override string ToString()
            => $"FolderItemsSortInfo(Column:{ColumnName}, Type:{ColumnType}, Order:{Order})";
    }
}
