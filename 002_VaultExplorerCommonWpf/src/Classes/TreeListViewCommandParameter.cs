using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// <see cref="GridViewCommandParameter{TView}"/> Implementation for a <see cref="TreeListView"/> (TreeList).
    /// </summary>
    /// <param name="args">The event arguments raised.</param>
    public class TreeListViewCommandParameter
        : GridViewCommandParameter<TreeListView>
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="args">The source event arguments.</param>
        public TreeListViewCommandParameter(RoutedEventArgs args) : base(args)
        {
            // Source and ClientPosition must be set by the base constructor; ClientPosition.Value
            // throws if it is null.
            var hitInfo = Source.CalcHitInfo(ClientPosition.Value);
            Initialize(hitInfo);
            // Set after Initialize so the tree-list hit test wins over the generic header flag.
            InColumnHeader = (hitInfo.HitTest == TreeListViewHitTest.ColumnHeader);
            InRowCell = hitInfo.InRowCell;
            InExpandButton = hitInfo.InNodeExpandButton;
        }

        /// <summary>
        /// Determines if the source is positioned over the expand button.
        /// </summary>
        public bool InExpandButton { get; protected set; }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override GridControl GetGrid() => (GridControl)Source.DataControl;
    }
}
