using System.Windows;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Classes;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// Behavior to provide data from Windows Explorer via drop event
/// </summary>
public sealed class TreeListDropExternalDataBehavior : DragDropExternalDataBehaviorBase<TreeListView, TreeListViewDragCommandParameter>
{
    protected override TreeListViewDragCommandParameter CreateParameter(DragEventArgs e)
    {
        // The second constructor argument tells a drop from a drag-over.
        return new TreeListViewDragCommandParameter(e, e.RoutedEvent == UIElement.DropEvent);
    }
}
