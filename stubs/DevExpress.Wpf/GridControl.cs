// Stand-in for the DevExpress WPF grid control (namespace DevExpress.Xpf.Grid): rows read from
// ItemsSource in source order (a row handle is the row's index there; the stand-in neither sorts
// nor groups nor draws), a column list, sort descriptions and a selection of row handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : Control
    {
        private object itemsSource;
        private GridDataViewBase view;
        private IList rows = new object[0];
        private int dataUpdateCount;
        internal readonly HashSet<int> SelectedRowHandles = new HashSet<int>();

        public GridControl()
        {
            Columns.CollectionChanged += (s, e) => view?.UpdateColumns(Columns);
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public GridSortInfoCollection SortInfo { get; } = new GridSortInfoCollection();

        public GridDataViewBase View
        {
            get => view;
            set
            {
                view = value;
                if (view != null)
                {
                    view.DataControl = this;
                    view.UpdateColumns(Columns);
                }
            }
        }

        public object ItemsSource
        {
            get => itemsSource;
            set
            {
                var old = itemsSource;
                itemsSource = value;
                RefreshData();
                ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(old, value));
            }
        }

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        public event EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;

        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public event EventHandler<GridColumnDataEventArgs> CustomUnboundColumnData;

        public int VisibleRowCount => rows.Count;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;

        /// <summary>The stand-in groups no rows, so no handle is a group row.</summary>
        public bool IsGroupRowHandle(int rowHandle) => false;

        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? rows[rowHandle] : null;

        public object GetRowByListIndex(int listSourceRowIndex) => GetRow(listSourceRowIndex);

        /// <summary>Re-reads the rows from ItemsSource.</summary>
        public void RefreshData()
        {
            rows = (itemsSource as IEnumerable)?.Cast<object>().ToList() ?? (IList)new object[0];
            SelectedRowHandles.RemoveWhere(h => !IsValidRowHandle(h));
        }

        public void BeginDataUpdate() => dataUpdateCount++;

        /// <summary>Re-reads the rows once the outermost update ends.</summary>
        public void EndDataUpdate()
        {
            if (dataUpdateCount > 0 && --dataUpdateCount == 0)
            {
                RefreshData();
            }
        }

        public void SelectItem(int rowHandle) => SelectedRowHandles.Add(rowHandle);

        public void UnselectAll() => SelectedRowHandles.Clear();
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }

    /// <summary>One sorted column.</summary>
    public class GridSortInfo { }

    /// <summary>How the grid is sorted. The stand-in sorts no rows, so an update block has nothing to hold back.</summary>
    public class GridSortInfoCollection : Collection<GridSortInfo>
    {
        public void BeginUpdate() { }

        public void EndUpdate() { }

        public void ClearAndAddRange(params GridSortInfo[] sortInfos)
        {
            Clear();
            foreach (var sortInfo in sortInfos)
            {
                Add(sortInfo);
            }
        }
    }

    public class ColumnBase : FrameworkContentElement
    {
        public string FieldName { get; set; }

        /// <summary>Position among the shown columns; negative when the column is hidden.</summary>
        public int VisibleIndex { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        public GridColumnWidth Width { get; set; }

        public double ActualHeaderWidth => Width.Value;

        public double ActualDataWidth => Width.Value;
    }

    public class GridColumn : ColumnBase
    {
        /// <summary>Position among the grouped columns; -1 when the column is not grouped.</summary>
        public int GroupIndex { get; set; } = -1;

        public Style CellStyle { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public event EventHandler<GridCellValidationEventArgs> Validate;
    }

    public struct GridColumnWidth
    {
        public GridColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class GridCellValidationEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    /// <summary>An event about one column.</summary>
    public abstract class ColumnEventArgs : EventArgs
    {
        public ColumnBase Column { get; set; }
    }

    /// <summary>Compares two rows on a column; a handler that decides sets Result and Handled.</summary>
    public abstract class ColumnSortEventArgsBase : ColumnEventArgs
    {
        public ColumnSortOrder SortOrder { get; set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    public class CustomColumnDisplayTextEventArgs : ColumnEventArgs
    {
        public string DisplayText { get; set; }

        public object Row { get; set; }

        public int ListSourceIndex { get; set; }

        public object Value { get; set; }
    }

    public class CustomColumnSortEventArgs : ColumnSortEventArgsBase
    {
        public GridControl Source { get; set; }

        public int ListSourceRowIndex1 { get; set; }

        public int ListSourceRowIndex2 { get; set; }
    }

    public class GridColumnDataEventArgs : ColumnEventArgs
    {
        public GridControl Source { get; set; }

        public int ListSourceRowIndex { get; set; }

        public bool IsGetData { get; set; }

        public object Value { get; set; }
    }
}
