using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// This behavior is intended to be placed on a control inside a ScrolViewer with a command that will be invoked
/// when the scrollviewer is scrolled down to a particular percentage of its end position.
/// </summary>
public class ScrollChangedEventToLoadPageBehavior : AbstractCommandBasedBehavior<UIElement>
{
    /// <summary>
    /// Extent or viewport heights below this are treated as not yet laid out, so no page load is
    /// triggered.
    /// </summary>
    private const int MinDistance = 2;

    public static readonly DependencyProperty RunIfLessThenPercentsBeforeEndProperty = DependencyProperty.Register(
        nameof(RunIfLessThenPercentsBeforeEnd),
        typeof(int),
        typeof(ScrollChangedEventToLoadPageBehavior));

    public int RunIfLessThenPercentsBeforeEnd
    {
        get { return (int)GetValue(RunIfLessThenPercentsBeforeEndProperty); }
        set { SetValue(RunIfLessThenPercentsBeforeEndProperty, value); }
    }

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.RemoveHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
        base.OnDetaching();
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        var command = Command;
        if (command == null)
        {
            return;
        }

        // Only downward scrolls or a growing viewport can bring the end closer; upward scrolls and
        // shrinking never load.
        if (e.VerticalChange <= 0 && e.ViewportHeightChange <= 0)
        {
            return;
        }

        // Nothing to page when the content already fits in the viewport.
        if (e.ExtentHeight < MinDistance || e.ViewportHeight < MinDistance || e.ExtentHeight <= e.ViewportHeight)
        {
            return;
        }

        // Remaining distance is compared with the property value's percentage of the extent, so 10
        // means within 10%: extent 1000, viewport 200, offset 750 leaves 50, under 100, and loads. A
        // value of zero never loads.
        if (e.ExtentHeight - e.ViewportHeight - e.VerticalOffset >= e.ExtentHeight * RunIfLessThenPercentsBeforeEnd / 100)
        {
            return;
        }

        if (command.CanExecute(null))
        {
            // CanExecute is tested with null but Execute receives the event args.
            command.Execute(e);
        }
    }
}
