/*
 * Extends the DevExpress tree list drag-drop manager so that bound commands decide dragging and
 * dropping, and the built-in drag info is never shown. Start of drag consults an IExternalDrag
 * taken from the grid's data context and runs StartDragCommand. Each drag-over cancels the
 * external drag and asks AllowDropCommand, or accepts before/after targets when the flag allows.
 * Leaving the view resumes the external drag. Drop runs DropCommand and later reapplies the grid's
 * sorting. The externalDrag field is shared state, replaced on drag start and on many drag-overs,
 * and read by the other handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.Grid.TreeList;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// Drag-and-drop manager class (clone of DevExpress.Xpf.Grid.TreeListDragDropManager but without window
/// because standard window is not functional correctly and replaced with customization on Altium SDK side)
/// </summary>
public class TreeListDragDropManager : DevExpress.Xpf.Grid.TreeListDragDropManager
{
    /// <summary>
    /// Defaults to false; when true, drops before or after a row are accepted without asking
    /// AllowDropCommand.
    /// </summary>
    public static readonly DependencyProperty InsertRowsBeforeOrAfterSupportedProperty =
        DependencyProperty.Register(
            nameof(InsertRowsBeforeOrAfterSupported),
            typeof(bool),
            typeof(TreeListDragDropManager),
            new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty StartDragCommandProperty =
        DependencyProperty.Register(
            nameof(StartDragCommand),
            typeof(ICommand),
            typeof(TreeListDragDropManager),
            new PropertyMetadata(null));

    public static readonly DependencyProperty AllowDropCommandProperty =
        DependencyProperty.Register(
            nameof(AllowDropCommand),
            typeof(ICommand),
            typeof(TreeListDragDropManager),
            new PropertyMetadata(null));

    public static readonly DependencyProperty DropCommandProperty =
        DependencyProperty.Register(
            nameof(DropCommand),
            typeof(ICommand),
            typeof(TreeListDragDropManager),
            new PropertyMetadata(null));

    /// <summary>
    /// Null when the relevant data context does not implement IExternalDrag, in which case every
    /// call through it is skipped.
    /// </summary>
    private IExternalDrag? externalDrag;

    /// <summary>
    /// Shows whether dropping rows before or after a target row is allowed during drag and drop process
    /// </summary>
    public bool InsertRowsBeforeOrAfterSupported
    {
        get =>
            (bool)GetValue(InsertRowsBeforeOrAfterSupportedProperty);
        set =>
            SetValue(InsertRowsBeforeOrAfterSupportedProperty, value);
    }

    /// <summary>
    /// Command to operate by parameters during drag-and-drop process
    /// </summary>
    public ICommand? StartDragCommand
    {
        get => (ICommand)GetValue(StartDragCommandProperty);
        set => SetValue(StartDragCommandProperty, value);
    }

    /// <summary>
    /// Command to operate by parameters during drag-and-drop process
    /// </summary>
    public ICommand? AllowDropCommand
    {
        get => (ICommand)GetValue(AllowDropCommandProperty);
        set => SetValue(AllowDropCommandProperty, value);
    }

    /// <summary>
    /// Command to operate by parameters during drag-and-drop process
    /// </summary>
    public ICommand? DropCommand
    {
        get => (ICommand)GetValue(DropCommandProperty);
        set => SetValue(DropCommandProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        StartDrag += OnStartDrag;
        DragOver += OnDragOver;
        Drop += OnDrop;

        DragLeave += OnDragLeave;
    }

    protected override void OnDetaching()
    {
        StartDrag -= OnStartDrag;
        DragOver -= OnDragOver;
        Drop -= OnDrop;
        DragLeave -= OnDragLeave;

        base.OnDetaching();
    }

    /// <summary>
    /// Invalidate column sorting after dragy-and-drop process to avoid sortion errors in dropped column
    /// </summary>
    private static void InvalidateSortInfo(GridControl grid)
    {
        // Re-adding the same sort entries inside one BeginUpdate/EndUpdate pair makes the grid
        // apply its sorting again in a single pass.
        grid.SortInfo.BeginUpdate();
        try
        {
            var infos = grid.SortInfo.ToArray();
            grid.SortInfo.ClearAndAddRange(infos);
        }
        finally
        {
            grid.SortInfo.EndUpdate();
        }
    }

    /// <summary>
    /// Converts DropTargetType to DrapDropParameters.DropTargetType
    /// </summary>
    /// <param name="ddt">DropTargetType from DevExprerss control</param>
    /// <returns>DrapDropParameters.DropTargetType</returns>
    private static VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType 
        ConvertToParametersDropTargetType(DropTargetType ddt)
    {
        // Target types without a counterpart map to None.
        switch (ddt)
        {
            case DropTargetType.DataArea:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.DataArea;
            case DropTargetType.InsertRowsAfter:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.InsertRowsAfter;
            case DropTargetType.InsertRowsBefore:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.InsertRowsBefore;
            case DropTargetType.InsertRowsIntoGroup:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.InsertRowsIntoGroup;
            case DropTargetType.InsertRowsIntoNode:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.InsertRowsIntoNode;
            default:
                return VaultExplorer.Common.Wpf.Classes.DrapDropParameters.DropTargetType.None;
        }
    }

    private void OnDragLeave(object? sender, DragLeaveEventArgs e)
    {
        // Pairs with the CancelDrag in OnDragOver: over this view the external drag is cancelled,
        // and leaving hands it back.
        this.externalDrag?.ContinueDrag();
    }

    private void OnDrop(object? sender, TreeListDropEventArgs e)
    {
        // Without a DropCommand this handler does nothing, and no re-sort is queued.
        if (DropCommand != null)
        {
            var parameter = this.GetDrapDropParameters(e.DraggedRows, e.TargetNode, this.externalDrag);
            parameter.DragDropTargetType = ConvertToParametersDropTargetType(e.DropTargetType);

            DropCommand.Execute(parameter);
            // The command may change AllowDrop on the parameter; its final value becomes
            // e.Handled.
            e.Handled = parameter.AllowDrop;

            // Queued at ApplicationIdle so sorting is reapplied only after the drop and any
            // resulting data changes have been processed.
            Dispatcher.BeginInvoke(
                DispatcherPriority.ApplicationIdle,
                (Action<GridControl>)InvalidateSortInfo,
                e.DataControl);
        }
    }

    private void OnStartDrag(object? sender, TreeListStartDragEventArgs e)
    {
        // Taken from the source grid's data context on every new drag, replacing any earlier
        // value.
        this.externalDrag = e.DataControl.DataContext as IExternalDrag;
        // Only an existing handler returning false blocks the drag; a null handler lets it
        // proceed.
        if (this.externalDrag?.CanStartDrag() == false)
        {
            e.CanDrag = false;
            return;
        }

        this.externalDrag?.StartDrag();
        // The command receives the sender as its parameter, not drag data.
        StartDragCommand?.Execute(sender);
    }

    private void OnDragOver(object? sender, TreeListDragOverEventArgs e)
    {
        // AllowDrop is reset on every move, so the drop stays refused unless one of the branches
        // below accepts it.
        e.ShowDragInfo = false;
        AllowDrop = false;
        // Nothing is accepted without an AllowDropCommand and at least one dragged row.
        if (AllowDropCommand != null && e.DraggedRows!.Count != 0)
        {
            // Into-node, into-group and data-area targets go to the command; before/after targets
            // are accepted outright only when InsertRowsBeforeOrAfterSupported is true, and stay
            // refused otherwise.
            if (e.DropTargetType is not (DropTargetType.InsertRowsAfter or DropTargetType.InsertRowsBefore))
            {
                this.externalDrag = e.SourceControl.DataContext as IExternalDrag;
                this.externalDrag?.CancelDrag();
                var parmeter = this.GetDrapDropParameters(e.DraggedRows, e.TargetNode, this.externalDrag);
                parmeter.DragDropTargetType = ConvertToParametersDropTargetType(e.DropTargetType);

                AllowDropCommand.Execute(parmeter);
                // The drop marker and the drop permission both follow the command's answer.
                IsDropMarkerVisible = AllowDrop = parmeter.AllowDrop;
            }
            else if (InsertRowsBeforeOrAfterSupported)
            {
                this.externalDrag = e.SourceControl.DataContext as IExternalDrag;
                this.externalDrag?.CancelDrag();
                IsDropMarkerVisible = AllowDrop = true;
            }
        }

        // Arrow when the drop is allowed, the No cursor otherwise.
        Mouse.SetCursor(AllowDrop ? Cursors.Arrow : Cursors.No);
    }

    /// <summary>
    /// Returns DrapDropParameters instance with information from TreeListView about drap-and-drop process
    /// </summary>
    /// <param name="draggedRows">Rows from which the moving begins</param>
    /// <param name="targetNode">Target row to which the gragging row will place</param>
    /// <param name="extDrag">IExternalDragg instance to invoke for drag cancel</param>
    /// <returns>DrapDropParameters instance to inject into commands</returns>
    private VaultExplorer.Common.Wpf.Classes.DrapDropParameters GetDrapDropParameters(
        IList draggedRows,
        TreeListNode? targetNode,
        IExternalDrag? extDrag)
    {
        // Target is null when there is no target node, and AllowDrop starts false, so a command
        // must set it to permit the drop.
        var parameter = new VaultExplorer.Common.Wpf.Classes.DrapDropParameters
        {
            Target = targetNode?.Content,
            AllowDrop = false,
        };

        // With an external drag source, the dragged items are its selection, or an empty list if
        // it returns none. Otherwise they are the contents of the dragged nodes, skipping non-node
        // entries and null contents.
        if (this.externalDrag is not null)
        {
            parameter.DraggingRows = extDrag?.GetSelectedItems()?.ToList<object>() ?? new List<object>();
        }
        else
        {
            parameter.DraggingRows = draggedRows
                .OfType<TreeListNode>().Select(n => n.Content).Where(c => c != null).ToList();
        }

        return parameter;
    }

    /// <summary>
    /// When dragging is off, selection by mouse move is always allowed.
    /// </summary>
    protected override bool AllowMouseMoveSelection(MouseEventArgs args)
    {
        if (!AllowDrag)
        {
            return true;
        }

        var view = this.TreeListView;
        if (view != null)
        {
            var depObj = args.OriginalSource as DependencyObject;
            if (depObj != null)
            {
                // With dragging on, move selection is allowed only when the hit test reports the
                // view itself rather than a row or other element.
                return view.CalcHitInfo(depObj).HitTest == TreeListViewHitTest.TreeListView;
            }
        }

        return false;
    }

    protected override bool CanStartDrag(MouseButtonEventArgs e)
    {
        // No drag starts when there is no data control, when that control is not connected to a
        // presentation source, or while a cell or the edit form is being edited.
        if (DataControl == null
            || PresentationSource.FromVisual(DataControl) == null
            || this.View.IsEditing
            || this.View.IsEditFormVisible)
        {
            return false;
        }

        return base.CanStartDrag(e);
    }
}
