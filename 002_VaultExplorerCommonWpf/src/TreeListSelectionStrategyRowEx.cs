/*
 * Keeps Control/Shift multi-selection in a tree list to rows on one nesting level. A plain
 * selection, with neither key held, records the level of the row whose state is queried as
 * selected. While a modifier key is held, a selected row on any other level is unselected when its
 * selection is checked.
 */
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.TreeList;

namespace VaultExplorer.Common.Wpf
{
    /// <summary>
    /// Represents selection strategy which allows to select rows only from the same level by multiple selection with Control/Shift pressed.
    /// </summary>
    public class TreeListSelectionStrategyRowEx : TreeListSelectionStrategyRow
    {
        /// <summary>
        /// Stays -1 until a plain selection records a level, so Control/Shift selections made
        /// before then match no node level and are rejected.
        /// </summary>
        int lastSelectedLevel = -1;
        public TreeListSelectionStrategyRowEx(TreeListViewEx view) : base(view) { }
        public override bool IsRowSelected(int rowHandle)
        {
            bool result = base.IsRowSelected(rowHandle);
            if (result && IsControlOrShiftPressed)
            {
                var node = TreeListView.GetNodeByRowHandle(rowHandle);
                result = lastSelectedLevel == node.Level;
                if (!result)
                {
                    // Unselecting inside the query keeps the control's actual selection in step
                    // with the false result returned.
                    UnselectRow(rowHandle);
                }
            }

            return result;
        }

        public override SelectionState GetRowSelectionState(int rowHandle)
        {
            var state = base.GetRowSelectionState(rowHandle);
            if (state == SelectionState.Selected)
            {
                if (!IsControlOrShiftPressed)
                {
                    var node = TreeListView.GetNodeByRowHandle(rowHandle);
                    lastSelectedLevel = node.Level;
                }
            }
            return state;
        }

        protected bool IsControlOrShiftPressed => IsControlPressed || IsShiftPressed;
    }
}
