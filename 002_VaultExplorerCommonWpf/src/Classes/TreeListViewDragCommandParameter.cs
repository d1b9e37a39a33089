/*
 * Drag parameter that also carries a tree-list hit-test parameter built from the same drag event
 * args; isDrop defaults to false.
 */
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.Grid;
using System.Windows;

namespace VaultExplorer.Common.Wpf.Classes
{
    public class TreeListViewDragCommandParameter : DragCommandParameter
    {
        public TreeListViewDragCommandParameter(DragEventArgs e, bool? isDrop = false)
            : base(e, isDrop)
        {
            ViewCommandParameter = new TreeListViewCommandParameter(e);
        }

        public TreeListViewCommandParameter ViewCommandParameter { get; }
    }
}
