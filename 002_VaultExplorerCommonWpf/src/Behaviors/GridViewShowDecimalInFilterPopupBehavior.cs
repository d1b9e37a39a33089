/*
 * Lets a bound IDecimalColumnFilterDataHandler rewrite how decimal values appear in a grid view's
 * filter UI. When a filter popup opens for a column whose unbound type is Decimal, each
 * CustomComboBoxItem with a double EditValue is offered to the handler. Its display and edit
 * values are written back only when the handler returns true. When the filter's display text is
 * built, the code looks at a top-level InOperator, or at each InOperator directly among a
 * GroupOperator's operands. String operands that parse as doubles are offered to the handler, and
 * the returned display value replaces the operand.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System.Windows;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridViewShowDecimalInFilterPopupBehavior : Behavior<GridViewBase>
{
    public IDecimalColumnFilterDataHandler? ColumnFilterDataHandler
    {
        get => (IDecimalColumnFilterDataHandler?)GetValue(ColumnFilterDataHandlerProperty);
        set => SetValue(ColumnFilterDataHandlerProperty, value);
    }

    public static readonly DependencyProperty ColumnFilterDataHandlerProperty =
        DependencyProperty.Register(nameof(ColumnFilterDataHandler), typeof(IDecimalColumnFilterDataHandler),
                                    typeof(GridViewShowDecimalInFilterPopupBehavior));

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.ShowFilterPopup += OnShowFilterPopup;
        AssociatedObject.CustomFilterDisplayText += OnCustomFilterDisplayText;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.ShowFilterPopup -= OnShowFilterPopup;
        AssociatedObject.CustomFilterDisplayText -= OnCustomFilterDisplayText;
        base.OnDetaching();
    }

    private void OnShowFilterPopup(object? sender, FilterPopupEventArgs e)
    {
        var handler = ColumnFilterDataHandler;

        // With no handler bound, both the popup and the filter text keep the grid's own values.
        if (handler is null)
        {
            return;
        }

        if (e.Column.UnboundType != UnboundColumnType.Decimal)
        {
            return;
        }

        // The popup's items source must be an IEnumerable<object>; any other source leaves the
        // list unchanged.
        if (e.ComboBoxEdit.ItemsSource is not IEnumerable<object> comboItemSource)
        {
            return;
        }

        foreach (var customComboBoxItem in comboItemSource.OfType<CustomComboBoxItem>())
        {
            var displayValue = customComboBoxItem.DisplayValue;
            var editValue = customComboBoxItem.EditValue;

            // Items whose EditValue is not a double are left untouched, and the handler is not
            // called for them.
            if (editValue is not double || !handler.IsHandled(e.Column.FieldName, ref displayValue, ref editValue))
            {
                continue;
            }

            // The new values go onto the same item objects, so the combo box list is not rebuilt.
            customComboBoxItem.DisplayValue = displayValue;
            customComboBoxItem.EditValue = editValue;
        }
    }

    private void OnCustomFilterDisplayText(object? sender, CustomFilterDisplayTextEventArgs e)
    {
        var handler = ColumnFilterDataHandler;

        if (handler is null || e.Value is null)
        {
            return;
        }

        // Only an InOperator at the top, or one directly inside the top GroupOperator, is visited.
        // Operands nested deeper are not searched.
        if (e.Value is InOperator inOperator)
        {
            ProcessOperatorIn(inOperator, handler);
        }
        else if (e.Value is GroupOperator groupOperator)
        {
            foreach (var inOperatorFilter in groupOperator.Operands.OfType<InOperator>())
            {
                ProcessOperatorIn(inOperatorFilter, handler);
            }
        }
    }

    private void ProcessOperatorIn(InOperator criteriaOperator, IDecimalColumnFilterDataHandler handler)
    {
        // The left operand prints as a bracketed property name, so trimming the brackets gives the
        // field name, e.g. "[Price]" becomes "Price".
        var fieldName = criteriaOperator.LeftOperand.ToString().Trim('[', ']');

        foreach (var operand in criteriaOperator.Operands.OfType<OperandValue>())
        {
            var displayValue = operand.Value;

            // Operands that do not parse as a double are skipped; later operands are still handled.
            if (!double.TryParse(displayValue as string, out var editValue))
            {
                continue;
            }

            // Boxed so it can be passed by reference as an object. Only the returned display value
            // is used here; any edit value the handler sets is ignored.
            var editValueObj = (object)editValue;

            if (!handler.IsHandled(fieldName, ref displayValue, ref editValueObj))
            {
                continue;
            }

            // The operand object inside the event's criteria is itself changed, so the criteria
            // now holds the new display value.
            operand.Value = displayValue;
        }
    }
}
