/*
 * Hands row comparison for a GridControl's custom-sorted columns to a bound ICustomSortHandler. On
 * each CustomColumnSort event it fetches both row objects by their list-source indexes, turns the
 * sort order into an ascending flag, and asks the handler. If the handler claims the pair, its
 * result is stored and Handled is set. Otherwise the grid falls back to its own comparison.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System.Windows;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridCustomSortBehavior : Behavior<GridControl>
{
    public ICustomSortHandler? CustomSortHandler
    {
        get => (ICustomSortHandler?)GetValue(CustomSortHandlerProperty);
        set => SetValue(CustomSortHandlerProperty, value);
    }

    public static readonly DependencyProperty CustomSortHandlerProperty =
        DependencyProperty.Register(nameof(CustomSortHandler), typeof(ICustomSortHandler),
                                    typeof(GridCustomSortBehavior));

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.CustomColumnSort += OnCustomColumnSort;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
        base.OnDetaching();
    }

    private void OnCustomColumnSort(object? sender, CustomColumnSortEventArgs e)
    {
        var handler = CustomSortHandler;

        if (handler is not null)
        {
            var value1 = e.Source.GetRowByListIndex(e.ListSourceRowIndex1);
            var value2 = e.Source.GetRowByListIndex(e.ListSourceRowIndex2);
            // Any order other than Descending, including None, counts as ascending.
            var isAscending = e.SortOrder != DevExpress.Data.ColumnSortOrder.Descending;

            if (handler.Handled(value1, value2, e.Column.FieldName, isAscending, out var result))
            {
                e.Result = result;
                e.Handled = true;
            }
        }
    }
}
