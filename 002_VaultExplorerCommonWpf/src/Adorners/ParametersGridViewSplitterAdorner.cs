/*
 * Shows a thin draggable splitter over a TableView, centred on the right edge of one visible
 * column, and resizes that column when a drag ends. The constructor caches the visible column
 * widths and hooks the scroll event. Each layout pass places the splitter from those cached widths
 * minus the horizontal scroll offset. A drag only shifts the splitter through a render transform,
 * and the column width is written once, on drag completion, after which widths are re-read and
 * layout is forced. Dispose unhooks every handler that the constructor attached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace VaultExplorer.Common.Wpf.Adorners;

/// <summary>
/// Adorner to resize a column in dynamic parameters view for column width
/// </summary>
internal sealed class ParametersGridViewSplitterAdorner : Adorner, IDisposable
{
    /// <summary>
    /// The adorner's only visual child; its resting place comes from the arrange rectangle, and a
    /// drag adds an offset on top through the transform.
    /// </summary>
    private readonly Thumb splitterView = new Thumb();

    private readonly TableView tableView;

    /// <summary>
    /// Indexes both VisibleColumns and the cached width array, so it must be below the visible
    /// column count when a drag completes.
    /// </summary>
    private readonly int resizingColumnIndex;

    /// <summary>
    /// Moves the splitter during a drag without a layout pass; it is reset to 0 once the new width
    /// is applied.
    /// </summary>
    private readonly TranslateTransform transform = new TranslateTransform();

    /// <summary>
    /// The cursor override that was active before the pointer entered the splitter, restored when
    /// it leaves.
    /// </summary>
    private Cursor lastCursor;

    /// <summary>
    /// Subtracted from the summed column widths to turn grid coordinates into viewport coordinates.
    /// </summary>
    private double scrollOffsetX;

    /// <summary>
    /// One width per visible column, read again by ResetColumnWidths; the value at the resizing
    /// index is the base to which the finished drag distance is added.
    /// </summary>
    private double[] columnWidths;

    /// <summary>
    /// Constructor (no members defaulted)
    /// </summary>
    /// <param name="tableView">Adorned TableView</param>
    /// <param name="resizingColumnIndex">Resizing column index</param>
    /// <param name="scrollOffsetX">Scrollviewer offset</param>
    /// <param name="splitterBrush">Colour of SplitterView</param>
    public ParametersGridViewSplitterAdorner(
        TableView tableView,
        int resizingColumnIndex,
        double scrollOffsetX,
        Brush? splitterBrush)
        : base(tableView)
    {
        // NaN maps to 0, as in OnScrollChanged.
        this.scrollOffsetX = double.IsNaN(scrollOffsetX) ? 0 : scrollOffsetX;
        this.resizingColumnIndex = resizingColumnIndex;
        this.tableView = tableView;
        IsHitTestVisible = true;

        // Registered on the TableView so the ScrollChanged event, which bubbles up from the inner
        // scroll viewer, reaches this adorner.
        this.tableView.AddHandler(
            ScrollViewer.ScrollChangedEvent,
            new ScrollChangedEventHandler(this.OnScrollChanged));

        // Must run before the first measure, because the splitter's placement sums these widths.
        ResetColumnWidths();

        this.splitterView.MouseEnter += this.OnSplitterMouseEnter;
        this.splitterView.MouseLeave += this.OnSplitterMouseLeave;
        this.splitterView.DragDelta += this.OnSplitterDragDelta;
        this.splitterView.DragCompleted += this.OnSplitterDragCompleted;

        this.splitterView.RenderTransform = this.transform;
        this.splitterView.Width = 4;
        this.splitterView.BorderThickness = new Thickness(2);
        // Background and border share one brush, with black when none is given.
        this.splitterView.Background = this.splitterView.BorderBrush = splitterBrush ?? Brushes.Black;
        this.splitterView.Visibility = Visibility.Visible;
        // Together with VisualChildrenCount and GetVisualChild, this makes the Thumb part of the
        // adorner's visual tree so it renders and gets mouse input.
        AddVisualChild(this.splitterView);

        // The splitter starts transparent, not collapsed, so it can still receive MouseEnter and
        // become visible under the pointer.
        HideSplitter();
    }

    public void Dispose()
    {
        this.splitterView.MouseEnter -= this.OnSplitterMouseEnter;
        this.splitterView.MouseLeave -= this.OnSplitterMouseLeave;
        this.splitterView.DragDelta -= this.OnSplitterDragDelta;
        this.splitterView.DragCompleted -= this.OnSplitterDragCompleted;
        // A new delegate for the same instance method matches the one added in the constructor, so
        // removal works.
        this.tableView.RemoveHandler(
            ScrollViewer.ScrollChangedEvent,
            new ScrollChangedEventHandler(this.OnScrollChanged));
    }

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index)
    {
        return this.splitterView;
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // The measured size is the splitter's own width by the scroll content's height. The
        // adorner itself claims the adorned view's full size.
        this.splitterView.Measure(GetAdornerdraggingViewRect(this.tableView.ScrollContentPresenter.RenderSize).Size);
        return AdornedElement.RenderSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Places the splitter at the left offset computed from the current widths and scroll
        // offset.
        this.splitterView.Arrange(GetAdornerdraggingViewRect(finalSize));
        return finalSize;
    }

    /// <summary>
    /// Hides splitter
    /// </summary>
    private void HideSplitter()
    {
        // Opacity is used instead of Visibility so the splitter remains hit-testable while hidden.
        this.splitterView.Opacity = 0;
    }

    private void OnSplitterMouseLeave(object sender, MouseEventArgs e)
    {
        // Puts back whatever override was saved on enter, including none.
        Mouse.OverrideCursor = this.lastCursor;
        HideSplitter();
    }

    private void OnSplitterMouseEnter(object sender, MouseEventArgs e)
    {
        this.lastCursor = Mouse.OverrideCursor;
        Mouse.OverrideCursor = Cursors.SizeWE;
        this.splitterView.Opacity = 1;
    }

    private void OnSplitterDragDelta(object sender, DragDeltaEventArgs e)
    {
        // Deltas are summed into the transform so the splitter follows the pointer; the column
        // itself is untouched until the drag completes.
        this.transform.X += e.HorizontalChange;
    }

    private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
    {
        // The transform is cleared because the next arrange places the splitter at the new column
        // edge.
        this.transform.X = 0;
        // The new width is the cached width plus the total drag distance, with a minimum of 15:
        // 100 dragged by +30 gives 130, and 100 dragged by −95 gives 15.
        this.tableView.VisibleColumns[this.resizingColumnIndex].Width = new GridColumnWidth(
            Math.Max(15, this.columnWidths[this.resizingColumnIndex] + e.HorizontalChange));
        // Re-reads the widths so the splitter lands on the resized column's edge.
        InvalidateAdornerView();
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // NaN offsets are treated as 0 so the position sum stays a number.
        this.scrollOffsetX = double.IsNaN(e.HorizontalOffset) ? 0 : e.HorizontalOffset;
        InvalidateAdornerView();
    }

    /// <summary>
    /// Gets the rectangle in which the adorner content will be arranged
    /// </summary>
    /// <param name="gridSize">Grid control size</param>
    /// <returns>The rectangle in which the adorner content will be arranged</returns>
    private Rect GetAdornerdraggingViewRect(Size gridSize)
    {
        // The splitter is centred on the column's right edge in viewport coordinates: widths 100
        // and 120 with the second resized, offset 30, splitter 4 gives left 188; negative values
        // clamp to 0.
        var left = Math.Max(0, this.columnWidths.Take(this.resizingColumnIndex + 1).Sum() - this.scrollOffsetX - (this.splitterView.ActualWidth / 2));
        // The rectangle spans the full height of the scrolling content area.
        return new Rect(
            left,
            0,
            this.splitterView.ActualWidth,
            this.tableView.ScrollContentPresenter.ActualHeight);
    }

    private void ResetColumnWidths()
    {
        // Header width is preferred; the data width is used when the header width is NaN.
        this.columnWidths = this.tableView.VisibleColumns
            .Select(c => double.IsNaN(c.ActualHeaderWidth) ? c.ActualDataWidth : c.ActualHeaderWidth)
            .ToArray();
    }

    /// <summary>
    /// Invalidates the visuals of this adorner.
    /// </summary>
    private void InvalidateAdornerView()
    {
        // Widths are refreshed first because measure and arrange read them; UpdateLayout then runs
        // layout immediately instead of waiting for the next pass.
        ResetColumnWidths();
        InvalidateMeasure();
        InvalidateArrange();
        UpdateLayout();
    }
}
