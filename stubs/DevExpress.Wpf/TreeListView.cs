// Stand-in for the DevExpress WPF tree list view (namespaces DevExpress.Xpf.Grid,
// DevExpress.Xpf.Grid.TreeList and DevExpress.Xpf.Grid.Native): a view that holds a tree of nodes
// (a node's row handle is its position in a depth-first walk of the whole tree), their expanded
// state, a focused node, and the row selection strategy.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public class TreeListView : GridViewBase
    {
        public TreeListView()
        {
            Nodes = new TreeListNodeCollection(this, null);
        }

        /// <summary>The top-level nodes.</summary>
        public TreeListNodeCollection Nodes { get; }

        /// <summary>Name of the property of a node's content that identifies it.</summary>
        public string KeyFieldName { get; set; }

        public TreeListNode FocusedNode { get; set; }

        public event EventHandler<RowDoubleClickEventArgs> RowDoubleClick;

        public event EventHandler<TreeListCustomColumnSortEventArgs> CustomColumnSort;

        public event EventHandler<TreeListNodeChangedEventArgs> NodeChanged;

        public TreeListNode GetNodeByRowHandle(int rowHandle) => rowHandle >= 0 ? AllNodes().ElementAtOrDefault(rowHandle) : null;

        public TreeListNode GetNodeByKeyValue(object keyValue) =>
            AllNodes().FirstOrDefault(n => n.Content != null && Equals(TypeDescriptor.GetProperties(n.Content)[KeyFieldName ?? ""]?.GetValue(n.Content), keyValue));

        public void ExpandAllNodes() => AllNodes().ToList().ForEach(n => n.IsExpanded = true);

        public void CollapseAllNodes() => AllNodes().ToList().ForEach(n => n.IsExpanded = false);

        public void ExpandNode(int rowHandle) => SetExpanded(rowHandle, true);

        public void CollapseNode(int rowHandle) => SetExpanded(rowHandle, false);

        /// <summary>The stand-in draws no rows, so there is nothing to scroll.</summary>
        public void ScrollIntoView(int rowHandle) { }

        /// <summary>
        /// Only TreeListView or None is reported, and InNodeExpandButton is never set, unlike
        /// DevExpress, which also reports the row, cell, column header or expand button under the
        /// point.
        /// </summary>
        public TreeListViewHitInfo CalcHitInfo(Point point) => HitInfo(new Rect(RenderSize).Contains(point));

        public TreeListViewHitInfo CalcHitInfo(DependencyObject element) =>
            HitInfo(element is Visual visual && (visual == this || visual.IsDescendantOf(this)));

        protected virtual bool CanStartDrag(GridColumnHeaderBase header) => header != null;

        protected virtual SelectionStrategyBase CreateSelectionStrategy() => new TreeListSelectionStrategyRow(this);

        internal IEnumerable<TreeListNode> AllNodes() => Nodes.SelectMany(n => n.SelfAndDescendants());

        internal void RaiseNodeChanged(TreeListNode node, NodeChangeType changeType) =>
            NodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, changeType));

        private void SetExpanded(int rowHandle, bool expanded)
        {
            var node = GetNodeByRowHandle(rowHandle);
            if (node != null)
            {
                node.IsExpanded = expanded;
            }
        }

        private static TreeListViewHitInfo HitInfo(bool inView) =>
            new TreeListViewHitInfo { HitTest = inView ? TreeListViewHitTest.TreeListView : TreeListViewHitTest.None };
    }

    public class TreeListNode
    {
        private TreeListView ownerView;
        private bool isExpanded;

        public TreeListNode(object content)
        {
            Content = content;
            Nodes = new TreeListNodeCollection(null, this);
        }

        public object Content { get; }

        public TreeListNode ParentNode { get; private set; }

        /// <summary>The child nodes.</summary>
        public TreeListNodeCollection Nodes { get; }

        /// <summary>0 for a top-level node.</summary>
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        /// <summary>Position in a depth-first walk of the view's tree; -1 when the node is in no view.</summary>
        public int RowHandle => View?.AllNodes().ToList().IndexOf(this) ?? -1;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    View?.RaiseNodeChanged(this, value ? NodeChangeType.Expand : NodeChangeType.Collapse);
                }
            }
        }

        /// <summary>Expands this node and every node under it.</summary>
        public void ExpandAll() => SelfAndDescendants().ToList().ForEach(n => n.IsExpanded = true);

        internal TreeListView View => ParentNode != null ? ParentNode.View : ownerView;

        internal IEnumerable<TreeListNode> SelfAndDescendants() => new[] { this }.Concat(Nodes.SelectMany(n => n.SelfAndDescendants()));

        internal void SetOwner(TreeListView view, TreeListNode parent)
        {
            ownerView = view;
            ParentNode = parent;
        }
    }

    /// <summary>The top-level nodes of a view, or the child nodes of a node.</summary>
    public class TreeListNodeCollection : Collection<TreeListNode>
    {
        private readonly TreeListView view;
        private readonly TreeListNode owner;

        internal TreeListNodeCollection(TreeListView view, TreeListNode owner)
        {
            this.view = view;
            this.owner = owner;
        }

        protected override void InsertItem(int index, TreeListNode item)
        {
            item.SetOwner(view, owner);
            base.InsertItem(index, item);
            item.View?.RaiseNodeChanged(item, NodeChangeType.Add);
        }

        protected override void RemoveItem(int index)
        {
            this[index].SetOwner(null, null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            this.ToList().ForEach(n => n.SetOwner(null, null));
            base.ClearItems();
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public enum TreeListViewHitTest
    {
        None,
        TreeListView,
        ColumnHeader,
    }

    public class TreeListViewHitInfo : GridViewHitInfoBase
    {
        public TreeListViewHitTest HitTest { get; set; }

        public bool InNodeExpandButton { get; set; }
    }

    public class TreeListCustomColumnSortEventArgs : ColumnSortEventArgsBase
    {
        public TreeListNode Node1 { get; set; }

        public TreeListNode Node2 { get; set; }
    }

    public class TreeListNodeChangedEventArgs : EventArgs
    {
        public TreeListNodeChangedEventArgs(TreeListNode node, NodeChangeType changeType)
        {
            Node = node;
            ChangeType = changeType;
        }

        public TreeListNode Node { get; }

        public NodeChangeType ChangeType { get; }
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>Decides which rows of a view count as selected.</summary>
    public abstract class SelectionStrategyBase { }

    /// <summary>Rows are selected one by one; the selection is the grid's set of selected row handles.</summary>
    public class TreeListSelectionStrategyRow : SelectionStrategyBase
    {
        public TreeListSelectionStrategyRow(TreeListView view)
        {
            TreeListView = view;
        }

        public TreeListView TreeListView { get; }

        protected bool IsControlPressed => (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        protected bool IsShiftPressed => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

        public virtual bool IsRowSelected(int rowHandle) => TreeListView.DataControl?.SelectedRowHandles.Contains(rowHandle) == true;

        public virtual SelectionState GetRowSelectionState(int rowHandle) => IsRowSelected(rowHandle) ? SelectionState.Selected : SelectionState.None;

        public void UnselectRow(int rowHandle) => TreeListView.DataControl?.SelectedRowHandles.Remove(rowHandle);
    }
}
