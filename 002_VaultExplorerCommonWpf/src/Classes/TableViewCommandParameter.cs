using DevExpress.Xpf.Grid;
using System.Windows;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// <see cref="GridViewCommandParameter{TView}"/> Implementation for a <see cref="TableView"/> (Grid).
    /// </summary>
    /// <param name="args">The event arguments raised.</param>
    public class TableViewCommandParameter
        : GridViewCommandParameter<TableView>
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="args">The source event arguments.</param>
        public TableViewCommandParameter(RoutedEventArgs args) : base(args)
        {
            // Source and ClientPosition must be set by the base constructor before this runs;
            // ClientPosition.Value throws if it is null.
            var hitInfo = Source.CalcHitInfo(ClientPosition.Value);
            // Base flags are copied first so the table-specific values below replace them.
            Initialize(hitInfo);
            // Overrides the generic column-header flag with the table view's own hit-test result.
            InColumnHeader = (hitInfo.HitTest == TableViewHitTest.ColumnHeader);
            InGroupRow = (hitInfo.HitTest == TableViewHitTest.GroupRow);
            InRowCell = hitInfo.InRowCell;
        }

        /// <summary>
        /// Determines if the source is positioned in a group row.
        /// </summary>
        public bool InGroupRow { get; protected set; }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override GridControl GetGrid() => Source.Grid;
    }
}
