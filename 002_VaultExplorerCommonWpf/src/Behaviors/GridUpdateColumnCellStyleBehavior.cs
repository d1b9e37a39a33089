/*
 * Assigns cell styles by resource key to GridControl columns whose DataContext is an
 * ICellStyleNameProvider. Whenever the column collection changes, each column without a CellStyle
 * is checked. A non-empty CellStyleName that TryFindResource resolves to a Style is set on the
 * column; empty or unresolved names are skipped silently.
 */
using System.Collections.Specialized;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridUpdateColumnCellStyleBehavior : Behavior<GridControl>
{
    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Columns.CollectionChanged += OnColumnsCollectionChanged;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.Columns.CollectionChanged -= OnColumnsCollectionChanged;
        base.OnDetaching();
    }

    private void OnColumnsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Columns that already have a CellStyle, whether from markup or from an earlier event, are
        // left as they are, so each change only fills in the gaps.
        var columns = AssociatedObject.Columns.Where(c => c.DataContext is ICellStyleNameProvider &&
                                                          c.CellStyle is null);

        if (!columns.Any())
        {
            return;
        }

        foreach (var column in columns)
        {
            var subscriber = (ICellStyleNameProvider)column.DataContext;

            if (string.IsNullOrEmpty(subscriber.CellStyleName))
            {
                continue;
            }

            // The lookup starts at the grid and searches upward through resources, so the style
            // must be reachable from the grid's place in the tree. A resource under that key that
            // is not a Style counts as missing.
            if (AssociatedObject.TryFindResource(subscriber.CellStyleName) is not System.Windows.Style style)
            {
                continue;
            }

            column.CellStyle = style;
        }
    }
}
