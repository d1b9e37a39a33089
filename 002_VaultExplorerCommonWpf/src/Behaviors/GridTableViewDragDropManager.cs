/*
 * Extends the DevExpress grid drag-drop manager so that a drag starts only from a data row, and
 * only when the grid's data context agrees. On StartDrag, group rows are refused. The DataContext
 * is then taken as an IExternalDrag and asked CanStartDrag; on yes, its StartDrag runs and the
 * bound StartDragCommand executes. Drag-over hints are hidden, and no drag starts while the view
 * is editing or the grid has no presentation source.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using System.Windows;
using System.Windows.Input;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class GridTableViewDragDropManager : GridDragDropManager
{
    /// <summary>
    /// Holds the data context from the most recent drag attempt. It is overwritten on every
    /// StartDrag and is null when the context is not an IExternalDrag.
    /// </summary>
    private IExternalDrag? externalDrag;

    public static readonly DependencyProperty StartDragCommandProperty =
        DependencyProperty.Register(nameof(StartDragCommand), typeof(ICommand),
                                    typeof(GridTableViewDragDropManager));

    public ICommand? StartDragCommand
    {
        get => (ICommand?)GetValue(StartDragCommandProperty);
        set => SetValue(StartDragCommandProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        StartDrag += OnStartDrag;
        DragOver += OnDragOver;
    }

    protected override void OnDetaching()
    {
        StartDrag -= OnStartDrag;
        DragOver -= OnDragOver;

        base.OnDetaching();
    }

    /// <summary>
    /// Mouse-move selection is used only when AllowDrag is false, so the same press-and-move
    /// gesture is never read as both a selection and a drag.
    /// </summary>
    protected override bool AllowMouseMoveSelection(MouseEventArgs args) => !AllowDrag && base.AllowMouseMoveSelection(args);

    private void OnStartDrag(object? sender, GridStartDragEventArgs e)
    {
        if (e.GridControl.IsGroupRowHandle(e.RowHandle))
        {
            e.CanDrag = false;
            return;
        }

        externalDrag = e.GridControl.DataContext as IExternalDrag;

        // A missing IExternalDrag yields null, which is not true, so the drag is refused in that
        // case too.
        if (externalDrag?.CanStartDrag() != true)
        {
            e.CanDrag = false;
            return;
        }

        externalDrag?.StartDrag();

        // Runs after the data context has started its own drag. CanExecute is not consulted before
        // executing.
        StartDragCommand?.Execute(sender);
    }

    private void OnDragOver(object? sender, GridDragOverEventArgs e) => e.ShowDragInfo = false;

    protected override bool CanStartDrag(MouseButtonEventArgs e)
    {
        // A grid that is not connected to a presentation source, or that is busy with an inline
        // edit or an edit form, never starts a drag.
        if (DataControl is null || PresentationSource.FromVisual(DataControl) is null || View.IsEditing ||
            View.IsEditFormVisible)
        {
            return false;
        }

        return base.CanStartDrag(e);
    }
}
