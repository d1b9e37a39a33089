/*
 * Assigns cell templates by resource key to GridControl columns whose DataContext is an
 * ICellTemplateNameProvider. Whenever the column collection changes, each column that has no
 * CellTemplate yet is checked. A non-empty CellTemplateName that resolves to a DataTemplate is set
 * on the column; other names are skipped.
 */
using System.Collections.Specialized;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridUpdateColumnCellTemplateBehavior : Behavior<GridControl>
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
        // This is a lazy query, evaluated once by Any and again by the loop. Columns that already
        // have a template are never overwritten.
        var columns = AssociatedObject.Columns.Where(c => c.DataContext is ICellTemplateNameProvider &&
                                                          c.CellTemplate is null);

        if (!columns.Any())
        {
            return;
        }

        foreach (var column in columns)
        {
            var subscriber = (ICellTemplateNameProvider)column.DataContext;

            if (string.IsNullOrEmpty(subscriber.CellTemplateName))
            {
                continue;
            }

            // A resource found under the name that is not a DataTemplate is treated like a missing
            // one.
            if (AssociatedObject.TryFindResource(subscriber.CellTemplateName) is not DataTemplate template)
            {
                continue;
            }

            column.CellTemplate = template;
        }
    }
}
