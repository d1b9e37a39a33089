using DevExpress.Xpf.Grid;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// Command parameter that provides data relevant to a <see cref="GridViewBase"/> or <see cref="TableView"/> derived class.
    /// </summary>
    /// <typeparam name="TView">The type of the view the command parameter is for.</typeparam>
    public partial class GridViewCommandParameter<TView> : GridViewCommandParameter
        where TView : GridDataViewBase
    {
        /// <summary>
        /// Initializes the command parameter.
        /// </summary>
        /// <param name="hitInfo">The evaluated <see cref="GridControl"/> hit-test info.</param>
        public void Initialize(GridViewHitInfoBase hitInfo)
        {
            InColumnHeader = hitInfo.InColumnHeader;
            InColumnPanel = hitInfo.InColumnPanel;
            InFilterPanel = hitInfo.InFilterPanel;
            InGroupPanel = hitInfo.InGroupPanel;
            InGroupColumn = hitInfo.InGroupColumn;
            IsDataArea = hitInfo.IsDataArea;
            InRow = hitInfo.InRow;
            // A hit outside any column leaves the field name null.
            HitColumnFieldName = hitInfo.Column?.FieldName;

            // GetGrid returns null in this base class, so HitItem stays unset unless a derived
            // parameter supplies the grid.
            var dataControl = GetGrid();
            // Group rows and invalid handles fail the check, so HitItem is left as it was rather
            // than set to a wrong row.
            if (dataControl?.IsValidRowHandle(hitInfo.RowHandle) == true)
            {
                HitItem = dataControl.GetRow(hitInfo.RowHandle);
            }
        }

        /// <summary>
        /// Retrieves the <see cref="DataControlBase"/> the command represents.
        /// </summary>
        protected virtual GridControl GetGrid() => null;

        /// <summary>
        /// Read by derived parameters to run their own hit tests; only the base class can set it.
        /// </summary>
        protected TView Source { get; private set; }
    }
}
