/*
 * Shows a ParametersGridViewSplitterAdorner over a TableView to mark the column being resized. On
 * attach it subscribes to the view's ScrollChanged routed event and waits for Loaded. Once loaded,
 * it hooks MouseEnter on the scroll content presenter, and shows the splitter at once if the mouse
 * is already over it. Showing the splitter reuses the first such adorner on the view's adorner
 * layer and removes and disposes any extras. If none exists, it creates one from
 * ResizingColumnIndex, the last recorded horizontal scroll offset and SplitterBrush.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Adorners;

namespace VaultExplorer.Common.Wpf.Behaviors;

public sealed class ParametersGridViewColumnResizeBehavior : Behavior<TableView>
{
    public static readonly DependencyProperty SplitterBrushProperty =
        DependencyProperty.Register(nameof(SplitterBrush), typeof(Brush), typeof(ParametersGridViewColumnResizeBehavior),
                                    new PropertyMetadata(Brushes.Black));

    public Brush? SplitterBrush
    {
        get => (Brush?)GetValue(SplitterBrushProperty);
        set => SetValue(SplitterBrushProperty, value);
    }

    /// <summary>
    /// Updated by every ScrollChanged event raised inside the view, and read only when a new
    /// adorner is built.
    /// </summary>
    private double scrollOffsetX;

    /// <summary>
    /// Handed only to newly created adorners. An adorner already on the layer keeps the index it
    /// was built with.
    /// </summary>
    public int ResizingColumnIndex { get; set; }

    protected sealed override void OnDetaching()
    {
        // Removing a handler that was never added, for example when the view never loaded, has no
        // effect.
        AssociatedObject.ScrollContentPresenter.MouseEnter -= OnMouseEnter;
        AssociatedObject.RemoveHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));

        base.OnDetaching();
    }

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Loaded += OnViewLoaded;
        AssociatedObject.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
    }

    /// <summary>
    /// Returns false when there is no adorner layer, or when the control has no adorners on it. In
    /// the second case the layer is still set, which lets the caller add the first adorner.
    /// </summary>
    private static bool TryGetAdorners(UIElement control, out AdornerLayer? layer, out Adorner[]? adorners)
    {
        adorners = null;
        layer = AdornerLayer.GetAdornerLayer(control);

        if (layer == null)
        {
            return false;
        }

        adorners = layer.GetAdorners(control);
        return adorners != null;
    }

    private static void RemoveLayerAdorners(AdornerLayer layer, IEnumerable<ParametersGridViewSplitterAdorner> adorners)
    {
        foreach (var adorner in adorners)
        {
            // Each extra adorner is hidden, taken off the layer and disposed, in that order.
            adorner.Visibility = Visibility.Hidden;
            layer.Remove(adorner);
            adorner.Dispose();
        }
    }

    public static Rect GetScreenBounds(UIElement element) => new(element.PointToScreen(new Point()), element.RenderSize);

    public static bool IsMouseOver(UIElement element)
    {
        //The registered event is fired even when mouse is over uielement adorner.
        //Need to define whether mouse stays all the time over the uielement.
        var mousePoint = Mouse.GetPosition(element);

        // A negative coordinate means the mouse is left of or above the element, so the bounds
        // test is skipped.
        if (mousePoint.X >= 0 && mousePoint.Y >= 0)
        {
            // Both the rectangle and the point are in screen coordinates. For example, an element
            // at screen (100,50) sized 200x30 with the mouse at element point (10,5) gives the
            // screen point (110,55), which lies inside.
            return GetScreenBounds(element).Contains(element.PointToScreen(mousePoint));
        }

        return false;
    }

    private void ShowSplitter(TableView control)
    {
        // With no layer, layer is null and nothing is added. With a layer but no adorners on the
        // control, the first splitter adorner is created.
        if (!TryGetAdorners(control, out var layer, out var adorners))
        {
            layer?.Add(new ParametersGridViewSplitterAdorner(control, ResizingColumnIndex, scrollOffsetX, SplitterBrush));
            return;
        }

        var adornersList = adorners?.OfType<ParametersGridViewSplitterAdorner>();
        var adorner = adornersList?.FirstOrDefault();

        if (adorner == null)
        {
            layer.Add(new ParametersGridViewSplitterAdorner(control, ResizingColumnIndex, scrollOffsetX, SplitterBrush));
        }
        else
        {
            // Only the first splitter adorner is kept and every later one is removed, so repeated
            // mouse entries never stack adorners.
            RemoveLayerAdorners(layer, adornersList.Skip(1));

            adorner.Visibility = Visibility.Visible;
        }
    }

    private void OnMouseEnter(object? sender, MouseEventArgs e) => ShowSplitter(AssociatedObject);

    /// <summary>
    /// A NaN horizontal offset is stored as 0.
    /// </summary>
    private void OnScrollChanged(object? sender, ScrollChangedEventArgs e) => scrollOffsetX =
        !double.IsNaN(e.HorizontalOffset) ? e.HorizontalOffset : 0;

    private void OnViewLoaded(object? sender, RoutedEventArgs e)
    {
        // Unsubscribing first means MouseEnter is hooked only once, even if Loaded fires again.
        AssociatedObject.Loaded -= OnViewLoaded;

        AssociatedObject.ScrollContentPresenter.MouseEnter += OnMouseEnter;

        if (IsMouseOver(AssociatedObject.ScrollContentPresenter))
        {
            ShowSplitter(AssociatedObject);
        }
    }
}
