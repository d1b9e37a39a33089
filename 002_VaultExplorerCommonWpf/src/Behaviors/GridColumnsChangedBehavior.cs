/*
 * Reports a grid's column layout to the bound Command as a sorted list of
 * ColumnVisibilityViewModel entries. This happens when the column collection changes or the view's
 * VisibleColumns property changes. OnAttached picks the VisibleColumns property descriptor that
 * matches the view type and uses it for AddValueChanged, and later for RemoveValueChanged on
 * detach. Each event path keeps columns that have a field name and are shown or grouped. It
 * converts them, stripping a row-wrapper prefix from the field name, and passes them to
 * HandleChangedColumns, which sorts the list and executes the command.
 */
using Altium.Controls.Wpf.ColumnSettings;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    public sealed class GridColumnsChangedBehavior : AbstractCommandBasedBehavior<GridControl>
    {
        /// <summary>
        /// Starts as the GridViewBase descriptor and is replaced in OnAttached; detaching must use
        /// the same instance that was subscribed.
        /// </summary>
        private DependencyPropertyDescriptor visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(GridViewBase.VisibleColumnsProperty, typeof(GridViewBase));

        protected sealed override void OnAttached()
        {
            base.OnAttached();

            // The grid's View must be set before attaching; a null view, or any view type other
            // than these two, throws NotSupportedException.
            if (AssociatedObject.View is TreeListView)
            {
                visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TreeListView.VisibleColumnsProperty, typeof(TreeListView));
            }
            else if (AssociatedObject.View is GridViewBase)
            {
                visibleColumnsPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(GridViewBase.VisibleColumnsProperty, typeof(GridViewBase));
            }
            else
            {
                throw new NotSupportedException();
            }

            AssociatedObject.Columns.CollectionChanged += OnColumnsCollectionChanged;
            visibleColumnsPropertyDescriptor.AddValueChanged(AssociatedObject.View, OnViewVisibleColumnsChanged);
        }

        protected sealed override void OnDetaching()
        {
            AssociatedObject.Columns.CollectionChanged -= OnColumnsCollectionChanged;
            visibleColumnsPropertyDescriptor.RemoveValueChanged(AssociatedObject.View, OnViewVisibleColumnsChanged);

            base.OnDetaching();
        }

        private static ColumnVisibilityViewModel ConvertColumnToVisibilityModel(ColumnBase column)
        {
            var fieldName = column.FieldName;
            // Ordinal prefix match: "RowData.Row.Name" becomes "Name", while "Name" stays
            // unchanged.
            if (fieldName.StartsWith("RowData.Row.", StringComparison.Ordinal))
            {
                fieldName = fieldName.Substring("RowData.Row.".Length);
            }

            // Plain columns get GroupIndex -1, which fails the >= 0 grouped test; the GridColumn
            // overload overwrites it with the column's own group index.
            return new ColumnVisibilityViewModel
            {
                FieldName = fieldName,
                VisibleIndex = column.VisibleIndex,
                GroupIndex = -1
            };
        }

        private static ColumnVisibilityViewModel ConvertColumnToVisibilityModel(GridColumn column)
        {
            var vm = ConvertColumnToVisibilityModel((ColumnBase)column);
            vm.GroupIndex = column.GroupIndex;
            return vm;
        }

        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A column counts when it has a non-blank field name and is either visible or grouped,
            // so a hidden grouped column is still reported.
            HandleChangedColumns(AssociatedObject.Columns.Where(col => !string.IsNullOrWhiteSpace(col.FieldName) && (col.VisibleIndex >= 0 || col.GroupIndex >= 0)).Select(ConvertColumnToVisibilityModel));
        }

        private void OnViewVisibleColumnsChanged(object sender, EventArgs e)
        {
            // For some reason only the visiblecolumns event is fired, not 'columnchanged' also. Additional view specific event hooking is not straight-forward.
            // This rudimentary solution will do.
            if (sender is GridViewBase gridView)
            {
                // Grouped columns can be hidden, so they are added to the visible ones; a column
                // that is both is sent once.
                HandleChangedColumns(gridView.VisibleColumns.Union(gridView.GroupedColumns).Where(col => !string.IsNullOrWhiteSpace(col.FieldName) && (col.VisibleIndex >= 0 || col.GroupIndex >= 0)).Select(ConvertColumnToVisibilityModel));
            }
            else if (sender is TreeListView treeListView)
            {
                // Tree list columns are filtered on visible index alone; no group index is checked
                // here.
                HandleChangedColumns(treeListView.VisibleColumns.Where(col => !string.IsNullOrWhiteSpace(col.FieldName) && col.VisibleIndex >= 0).Select(ConvertColumnToVisibilityModel));
            }
        }

        private void HandleChangedColumns(IEnumerable<ColumnVisibilityViewModel> visibleColumns)
        {
            // With no bound command the change is dropped, and the lazy column query is never
            // enumerated.
            if (Command is not ICommand command)
            {
                return;
            }

            // The list is materialized before sorting, so one concrete list, ordered by
            // ColumnVisibilityViewModel's own comparison, goes to both CanExecute and Execute.
            var columnsList = visibleColumns.ToList();
            columnsList.Sort();
            // There's an odd circumstance on initialization where the view needs the state to be determined,
            // but the behavior binding will be null (unset).
            if (command.CanExecute(columnsList))
            {
                command.Execute(columnsList);
            }
        }
    }
}
