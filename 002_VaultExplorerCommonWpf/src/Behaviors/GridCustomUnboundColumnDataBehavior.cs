/*
 * Routes both the reading and the writing of a GridControl's unbound column values to a bound
 * ICustomUnboundColumnDataHandler. For each CustomUnboundColumnData event, the handler receives
 * the row object, field name, list index and the IsGetData direction, with the current value
 * passed by reference. The value is copied back only when the handler returns true.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridCustomUnboundColumnDataBehavior : Behavior<GridControl>
{
    public ICustomUnboundColumnDataHandler? UnboundDataHandler
    {
        get => (ICustomUnboundColumnDataHandler?)GetValue(UnboundDataHandlerProperty);
        set => SetValue(UnboundDataHandlerProperty, value);
    }

    public static readonly DependencyProperty UnboundDataHandlerProperty =
        DependencyProperty.Register(nameof(UnboundDataHandler), typeof(ICustomUnboundColumnDataHandler),
                                    typeof(GridCustomUnboundColumnDataBehavior));

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.CustomUnboundColumnData += OnCustomUnboundColumnData;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.CustomUnboundColumnData -= OnCustomUnboundColumnData;
        base.OnDetaching();
    }

    private void OnCustomUnboundColumnData(object? sender, GridColumnDataEventArgs e)
    {
        var handler = UnboundDataHandler;

        if (handler is null)
        {
            return;
        }

        // When IsGetData is false, this holds the value the grid is handing over to be saved. The
        // copy back after a true return happens in both directions.
        var value = e.Value;

        if (handler.Handled(e.Source.GetRowByListIndex(e.ListSourceRowIndex), e.Column.FieldName,
                            e.ListSourceRowIndex, e.IsGetData, ref value))
        {
            e.Value = value;
        }
    }
}
