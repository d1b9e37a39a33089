/*
 * Lets a bound provider rewrite the text that a DevExpress GridControl shows in its cells. The
 * handler is hooked to the grid's CustomColumnDisplayText event on attach and unhooked on detach.
 * For each cell, the grid's current text is passed to the provider by reference, and the result is
 * written back only when the provider returns true. The attach and detach steps are virtual, so
 * derived classes may hook the handler elsewhere.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System.Windows;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridCustomColumnDisplayTextBehavior : Behavior<GridControl>
{
    public ICustomColumnDisplayTextProvider? DisplayTextProvider
    {
        get => (ICustomColumnDisplayTextProvider?)GetValue(DisplayTextProviderProperty);
        set => SetValue(DisplayTextProviderProperty, value);
    }

    public static readonly DependencyProperty DisplayTextProviderProperty =
        DependencyProperty.Register(nameof(DisplayTextProvider), typeof(ICustomColumnDisplayTextProvider),
                                    typeof(GridCustomColumnDisplayTextBehavior));

    protected override void OnAttached()
    {
        base.OnAttached();
        AttachDisplayTextEventHandler();
    }

    protected override void OnDetaching()
    {
        DetachDisplayTextEventHandler();
        base.OnDetaching();
    }

    protected virtual void OnCustomColumnDisplayText(object? sender, CustomColumnDisplayTextEventArgs e)
    {
        var provider = DisplayTextProvider;

        // With no provider bound, the grid keeps its own text for every cell.
        if (provider is null)
        {
            return;
        }

        // The grid's text is the provider's starting value. If the provider edits it but returns
        // false, the edit is discarded and nothing changes.
        var displayText = e.DisplayText;

        if (!provider.TryGetDisplayText(e.Row, e.Column.FieldName, e.ListSourceIndex, e.Value, ref displayText))
        {
            return;
        }

        e.DisplayText = displayText;
    }

    protected virtual void AttachDisplayTextEventHandler() => AssociatedObject.CustomColumnDisplayText += OnCustomColumnDisplayText;

    protected virtual void DetachDisplayTextEventHandler() => AssociatedObject.CustomColumnDisplayText -= OnCustomColumnDisplayText;
}
