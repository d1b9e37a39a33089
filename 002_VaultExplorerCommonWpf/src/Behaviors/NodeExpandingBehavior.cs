/*
 * Keeps TreeListView node expansion in step with ITreeNode data objects, in both directions. When
 * a node is added, the whole node tree is walked recursively from the roots. Every node whose
 * Content is an ITreeNode takes its IsExpanded from the data's Expanded flag. When a node is
 * expanded or collapsed, the new state is written into its ITreeNode and reported to the bound
 * ICustomNodeExpandCollapse handler, if there is one.
 */
using DevExpress.Data;
using DevExpress.Data.TreeList;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Behaviors;

public class NodeExpandingBehavior : Behavior<TreeListView>
{
    public ICustomNodeExpandCollapse? CustomNodeExpandCollapseHandler
    {
        get => (ICustomNodeExpandCollapse?)GetValue(CustomNodeExpandCollapseHandlerProperty);
        set => SetValue(CustomNodeExpandCollapseHandlerProperty, value);
    }

    public static readonly DependencyProperty CustomNodeExpandCollapseHandlerProperty = DependencyProperty.Register(
        nameof(CustomNodeExpandCollapseHandler), typeof(ICustomNodeExpandCollapse), typeof(NodeExpandingBehavior));

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.NodeChanged += AssociatedObject_NodeChanged;
    }

    private void AssociatedObject_NodeChanged(object? sender, TreeListNodeChangedEventArgs e)
    {
        if (e.ChangeType == NodeChangeType.Add)
        {
            // Each Add reapplies the stored state to all nodes, not only the new one. A tree of 50
            // nodes is therefore walked in full, all 50 visits, for every single node added.
            ProcessAllNodes(AssociatedObject.Nodes);
            return;
        }

        if (e.ChangeType == NodeChangeType.Expand || e.ChangeType == NodeChangeType.Collapse)
        {
            // User expand changes are copied to the data for ITreeNode content, and reported when a
            // handler is bound.
            if (e.Node.Content is not ITreeNode node)
            {
                return;
            }

            node.Expanded = e.Node.IsExpanded;
            // With no handler bound, the data is still updated and the notification is simply
            // skipped.
            CustomNodeExpandCollapseHandler?.NodeStateChange(node);
        }
    }

    private void ProcessAllNodes(TreeListNodeCollection nodes)
    {
        foreach (var node in nodes)
        {
            if (node.Content is ITreeNode treeNode)
            {
                node.IsExpanded = treeNode.Expanded;
            }

            // Children are visited even when their parent is collapsed or its content is not an
            // ITreeNode.
            ProcessAllNodes(node.Nodes);
        }
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.NodeChanged -= AssociatedObject_NodeChanged;
        base.OnDetaching();
    }
}
