/*
 * Puts keyboard focus back where it was before a mouse click inside the element moved it.
 * PreviewMouseDown records the focused element. PreviewMouseUp compares that record with the
 * current focus and, if they differ, queues a Render-priority call that refocuses the old element
 * and makes it its scope's focused element. The record is cleared after every mouse up.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class RestoreLastKbFocusBehavior : Behavior<UIElement>
{
    private IInputElement? lastKbFocusedElement;

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PreviewMouseDown += OnPreviewMouseDown;
        AssociatedObject.PreviewMouseUp += OnPreviewMouseUp;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewMouseDown -= OnPreviewMouseDown;
        AssociatedObject.PreviewMouseUp -= OnPreviewMouseUp;
        base.OnDetaching();
    }

    private static void DoFocusElement(object arg)
    {
        var element = (IInputElement)arg;

        Keyboard.Focus(element);
        // Also making it the scope's logical focus means it is the element that regains focus when
        // the scope is re-entered.
        FocusManager.SetFocusedElement(FocusManager.GetFocusScope(arg as DependencyObject), element);
    }

    private void OnPreviewMouseDown(object? sender, MouseButtonEventArgs e) =>
        lastKbFocusedElement = Keyboard.FocusedElement;

    private void OnPreviewMouseUp(object? sender, RoutedEventArgs e)
    {
        if (lastKbFocusedElement is not null && lastKbFocusedElement != Keyboard.FocusedElement)
        {
            // Every WPF IInputElement (UIElement, ContentElement, UIElement3D) is a
            // DependencyObject, so the cast gives access to its Dispatcher.
            var depObj = (DependencyObject)lastKbFocusedElement;
            // Queued rather than run at once, so the refocus takes effect after the current
            // mouse-up processing has finished.
            depObj.Dispatcher.BeginInvoke(
                DispatcherPriority.Render, (Action<object>)DoFocusElement, lastKbFocusedElement);
        }
        lastKbFocusedElement = null;
    }
}
