/*
 * Extends the DevExpress tree list view with bindable behaviors: an AllExpanded flag that expands
 * or collapses every node, a node property whose whole sub-tree gets expanded, optional
 * expand/collapse on row double-click, and a drop command that receives the raw drag event. It
 * swaps in a selection strategy that keeps Control/Shift multi-selection on one level, and
 * attaches a custom filter behavior when constructed. The expand actions run from property-changed
 * callbacks, so they fire only when the bound value actually changes.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using VaultExplorer.Common.Interfaces.UI;
using Altium.Controls.Wpf.Behaviors;
using System.Windows.Interactivity;

namespace VaultExplorer.Common.Wpf
{
    /// <summary>
    /// Represents modified WPF TreeListView with expand/collapse on "row-double-click" ability and
    /// allowing to use <see cref="TreeListSelectionStrategyRowEx"/> as selection strategy.
    /// </summary>
    /// <seealso cref="TreeListView" />
    public class TreeListViewEx : TreeListView
    {
        /// <summary>
        /// Registered without metadata, so it defaults to null and has no change callback; the Drop
        /// handler reads it only when a drop happens.
        /// </summary>
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(TreeListViewEx), null);

        /// <summary>
        /// The expand collapse by double click dependency property
        /// </summary>
        public static readonly DependencyProperty ExpandCollapseByDoubleClickProperty =
            DependencyProperty.Register("ExpandCollapseOnDoubleClick", typeof(bool), typeof(TreeListViewEx),
                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether to set/unset all nodes expanded state.
        /// </summary>
        /// <value> <c>true</c> if all nodes expanded; otherwise, <c>false</c>.</value>
        public bool AllExpanded
        {
            get => (bool)GetValue(AllExpandedProperty);
            set => SetValue(AllExpandedProperty, value);
        }
        /// <summary> The dependency property for <see cref="AllExpanded"/>.</summary>
        public static readonly DependencyProperty AllExpandedProperty =
            DependencyProperty.Register("AllExpanded", typeof(bool), typeof(TreeListViewEx),
            new PropertyMetadata(false, OnAllExpandedPropertyChanged));


        /// <summary>
        /// Gets or sets <see cref="ITreeNode"/> to expand as sub-tree (including all sub-nodes).
        /// </summary>
        public ITreeNode ExpandNodeSubTree
        {
            get => (ITreeNode)GetValue(ExpandNodeSubTreeProperty);
            set => SetValue(ExpandNodeSubTreeProperty, value);
        }
        /// <summary>The dependency property for <see cref="ExpandNodeSubTree"/>.</summary>
        public static readonly DependencyProperty ExpandNodeSubTreeProperty =
            DependencyProperty.Register(nameof(ExpandNodeSubTree), typeof(ITreeNode), typeof(TreeListViewEx),
                new PropertyMetadata(null, OnExpandNodeSubTreePropertyChanged));

        /// <summary>
        /// Gets or sets expand/collapse on row double-click.
        /// </summary>
        public bool ExpandCollapseOnDoubleClick
        {
            // Backed by the property registered under the name ExpandCollapseOnDoubleClick, which
            // defaults to false, so double-click does nothing until it is turned on.
            get => (bool)GetValue(ExpandCollapseByDoubleClickProperty);
            set => SetValue(ExpandCollapseByDoubleClickProperty, value);
        }

        public ICommand DropCommand
        {
            get => (ICommand)GetValue(DropCommandProperty);
            set => SetValue(DropCommandProperty, value);
        }

        #region Callbacks

        /// <summary>
        /// Looks the assigned node up by its key and expands it with all its descendants; e.g. with
        /// KeyFieldName set to Id and a node whose Id is 7, the row keyed 7 expands fully. Null, a
        /// non-ITreeNode value or a key with no matching node does nothing, and assigning the same
        /// node again raises no change, so nothing expands again.
        /// </summary>
        private static void OnExpandNodeSubTreePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ITreeNode newNode)
            {
                TreeListView treeListViewEx = (TreeListView)d;
                object nodeKey = newNode.GetValue(treeListViewEx.KeyFieldName);
                treeListViewEx.GetNodeByKeyValue(nodeKey)?.ExpandAll();
            }
        }
        /// <summary>
        /// True expands every node and then scrolls the focused row into view; false collapses
        /// every node and moves selection and focus to the root ancestor of the previously focused
        /// node.
        /// </summary>
        private static void OnAllExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeListView instance = (TreeListView)d;
            if ((bool)e.NewValue)
            {
                instance.ExpandAllNodes();

                // ...after all will be expanded - make sure that "focused" row is visible.
                if (instance.FocusedNode != null)
                {
                    instance.ScrollIntoView(instance.FocusedNode.RowHandle);
                }
            }
            else
            {
                // Walks up ParentNode links from the focused node, before collapsing; e.g. a
                // focused grandchild takes two steps to reach its root. With no focused node it
                // stays null and selection is left alone.
                TreeListNode mostTopNode = instance.FocusedNode;
                while (mostTopNode?.ParentNode != null)
                {
                    mostTopNode = mostTopNode.ParentNode;
                }

                instance.CollapseAllNodes();

                if (mostTopNode != null)
                {
                    // Clears any multi-selection first so that only the root row ends up selected
                    // and focused.
                    instance.DataControl.UnselectAll();
                    instance.DataControl.SelectItem(mostTopNode.RowHandle);
                    instance.FocusedNode = mostTopNode;
                }
            }
        }
        #endregion Callbacks


        /// <summary>
        /// Wires the double-click and drop handlers and enables dropping; the null-conditional
        /// skips adding the filter behavior if no behavior collection is returned.
        /// </summary>
        public TreeListViewEx() : base()
        {
            this.RowDoubleClick += TreeListViewEx_RowDoubleClick;
            AllowDrop = true;
            Drop += TreeListViewEx_Drop;
            Interaction.GetBehaviors(this)?.Add(new AddCustomFilterItemBehavior());
        }

        protected override bool CanStartDrag(GridColumnHeaderBase header)
        {
            // Refuses column-header drags while the grid is missing or not connected to a
            // presentation source, that is, not displayed.
            if (DataControl is null || PresentationSource.FromVisual(DataControl) is null) return false;

            return base.CanStartDrag(header);
        }

        private void TreeListViewEx_Drop(object sender, DragEventArgs e)
        {
            // The raw DragEventArgs becomes the command parameter; with no command bound the drop
            // is ignored.
            DropCommand?.Execute(e);
        }

        protected override DevExpress.Xpf.Grid.Native.SelectionStrategyBase CreateSelectionStrategy()
        {
            // Makes the view use the strategy that limits Control/Shift selection to a single
            // level.
            return new TreeListSelectionStrategyRowEx(this);
        }

        private void TreeListViewEx_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (this.ExpandCollapseOnDoubleClick)
            {
                // A missing event or hit info falls back to row handle 0; a handle with no node
                // leaves the tree unchanged.
                int rowHandle = e?.HitInfo?.RowHandle ?? 0;
                TreeListNode node = this.GetNodeByRowHandle(rowHandle);
                if (node != null)
                {
                    // Toggles the clicked node: an expanded node collapses and a collapsed one
                    // expands.
                    if (node.IsExpanded)
                        this.CollapseNode(rowHandle);
                    else
                        this.ExpandNode(rowHandle);
                }
            }
        }
    }
}
