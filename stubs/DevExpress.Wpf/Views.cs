// Stand-in for the DevExpress WPF grid views (namespace DevExpress.Xpf.Grid): the view a grid
// shows its rows through, with its shown and grouped columns, the table view, hit information
// and the filter events. The stand-in draws no headers, panels or rows, so a hit test finds at
// most the view's own area.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridDataViewBase : Control
    {
        /// <summary>The grid whose View this is.</summary>
        public GridControl DataControl { get; internal set; }

        public bool IsEditing { get; set; }

        public bool IsEditFormVisible { get; set; }

        internal virtual void UpdateColumns(IList<GridColumn> columns) { }
    }

    public class GridViewBase : GridDataViewBase
    {
        private static readonly DependencyPropertyKey VisibleColumnsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(VisibleColumns), typeof(IList<GridColumn>), typeof(GridViewBase), new PropertyMetadata(new GridColumn[0]));

        public static readonly DependencyProperty VisibleColumnsProperty = VisibleColumnsPropertyKey.DependencyProperty;

        /// <summary>The grid's columns with a VisibleIndex of 0 or more, in VisibleIndex order.</summary>
        public IList<GridColumn> VisibleColumns => (IList<GridColumn>)GetValue(VisibleColumnsProperty);

        /// <summary>The grid's columns with a GroupIndex of 0 or more, in GroupIndex order.</summary>
        public IList<GridColumn> GroupedColumns { get; private set; } = new GridColumn[0];

        public event EventHandler<FilterPopupEventArgs> ShowFilterPopup;

        public event EventHandler<CustomFilterDisplayTextEventArgs> CustomFilterDisplayText;

        internal override void UpdateColumns(IList<GridColumn> columns)
        {
            SetValue(VisibleColumnsPropertyKey, columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToList().AsReadOnly());
            GroupedColumns = columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList().AsReadOnly();
        }
    }

    public class TableView : GridViewBase
    {
        public GridControl Grid => DataControl;

        /// <summary>The element the rows scroll in.</summary>
        public ScrollContentPresenter ScrollContentPresenter { get; } = new ScrollContentPresenter();

        public TableViewHitInfo CalcHitInfo(Point point)
        {
            var inView = new Rect(RenderSize).Contains(point);
            return new TableViewHitInfo { HitTest = inView ? TableViewHitTest.DataArea : TableViewHitTest.None, IsDataArea = inView };
        }
    }

    public class GridColumnHeaderBase : Control { }

    /// <summary>What lies under a point of a view. Unset flags are false; RowHandle -1 means no row.</summary>
    public class GridViewHitInfoBase
    {
        public bool InColumnHeader { get; set; }

        public bool InColumnPanel { get; set; }

        public bool InFilterPanel { get; set; }

        public bool InGroupPanel { get; set; }

        public bool InGroupColumn { get; set; }

        public bool IsDataArea { get; set; }

        public bool InRow { get; set; }

        public bool InRowCell { get; set; }

        public ColumnBase Column { get; set; }

        public int RowHandle { get; set; } = -1;
    }

    public enum TableViewHitTest
    {
        None,
        DataArea,
        ColumnHeader,
        GroupRow,
    }

    public class TableViewHitInfo : GridViewHitInfoBase
    {
        public TableViewHitTest HitTest { get; set; }
    }

    public class RowDoubleClickEventArgs : EventArgs
    {
        public GridViewHitInfoBase HitInfo { get; set; }
    }

    public class FilterPopupEventArgs : ColumnEventArgs
    {
        /// <summary>The drop-down that lists the filter values.</summary>
        public ComboBox ComboBoxEdit { get; set; }
    }

    public class CustomFilterDisplayTextEventArgs : EventArgs
    {
        /// <summary>The filter criteria shown.</summary>
        public object Value { get; set; }
    }

    /// <summary>One entry of a filter drop-down: the text shown and the value filtered on.</summary>
    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }

        public object EditValue { get; set; }
    }

    public enum SelectionState
    {
        None,
        Selected,
    }
}
