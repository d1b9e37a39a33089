// Stand-in for the DevExpress WPF drag-and-drop managers (namespaces DevExpress.Xpf.Grid.DragDrop
// and DevExpress.Xpf.Grid): behaviours attached to a grid view, with the switches, events and
// event arguments that the project uses. The stand-in starts no drags of its own.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid.DragDrop;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public abstract class DragDropManagerBase : Behavior<GridDataViewBase>
    {
        public bool AllowDrag { get; set; } = true;

        public bool AllowDrop { get; set; } = true;

        public bool IsDropMarkerVisible { get; set; } = true;

        /// <summary>The view the manager is attached to.</summary>
        public GridDataViewBase View => AssociatedObject;

        public GridControl DataControl => AssociatedObject?.DataControl;

        /// <summary>A mouse move extends the selection only when it cannot start a drag.</summary>
        protected virtual bool AllowMouseMoveSelection(MouseEventArgs args) => !AllowDrag;

        protected virtual bool CanStartDrag(MouseButtonEventArgs e) => AllowDrag;
    }

    public class GridDragDropManager : DragDropManagerBase
    {
        public event EventHandler<GridStartDragEventArgs> StartDrag;

        public event EventHandler<GridDragOverEventArgs> DragOver;
    }

    public enum DropTargetType
    {
        None,
        DataArea,
        InsertRowsAfter,
        InsertRowsBefore,
        InsertRowsIntoGroup,
        InsertRowsIntoNode,
    }

    public class GridStartDragEventArgs : EventArgs
    {
        public GridControl GridControl { get; set; }

        public int RowHandle { get; set; }

        public bool CanDrag { get; set; } = true;
    }

    public class GridDragOverEventArgs : EventArgs
    {
        public bool ShowDragInfo { get; set; } = true;
    }

    public class TreeListStartDragEventArgs : EventArgs
    {
        public GridControl DataControl { get; set; }

        public bool CanDrag { get; set; } = true;
    }

    /// <summary>Nodes dragged over, or dropped on, a target of a tree list.</summary>
    public abstract class TreeListDragEventArgsBase : EventArgs
    {
        /// <summary>The nodes being dragged.</summary>
        public IList DraggedRows { get; set; }

        public TreeListNode TargetNode { get; set; }

        public DropTargetType DropTargetType { get; set; }
    }

    public class TreeListDragOverEventArgs : TreeListDragEventArgsBase
    {
        public bool ShowDragInfo { get; set; } = true;

        /// <summary>The control the drag started in.</summary>
        public FrameworkElement SourceControl { get; set; }
    }

    public class TreeListDropEventArgs : TreeListDragEventArgsBase
    {
        public GridControl DataControl { get; set; }

        public bool Handled { get; set; }
    }

    public class DragLeaveEventArgs : EventArgs { }
}

namespace DevExpress.Xpf.Grid
{
    public class TreeListDragDropManager : DragDropManagerBase
    {
        public TreeListView TreeListView => AssociatedObject as TreeListView;

        public event EventHandler<TreeListStartDragEventArgs> StartDrag;

        public event EventHandler<TreeListDragOverEventArgs> DragOver;

        public event EventHandler<TreeListDropEventArgs> Drop;

        public event EventHandler<DragLeaveEventArgs> DragLeave;
    }
}
