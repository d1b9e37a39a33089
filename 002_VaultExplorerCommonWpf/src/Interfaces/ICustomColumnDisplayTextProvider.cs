namespace VaultExplorer.Common.Wpf.Interfaces
{

    /// <summary>
    /// Used with response to <see cref="DevExpress.Xpf.Grid.GridControl.CustomColumnDisplayText"/> event.
    /// </summary>
    public interface ICustomColumnDisplayTextProvider
    {
        /// <summary>
        /// Trying to provide displaying text for a value of a cell in a column where this control in used.
        /// </summary>
        /// <param name="model">
        /// The row-model, which corresponds the row where a cell is located.
        /// </param>
        /// <param name="fieldName">
        /// The field name of a column, which corresponds the column where a cell is located.
        /// </param>
        /// <param name="rowIndex">
        /// The visual index of a cell's row.
        /// </param>
        /// <param name="value">
        /// The value of a cell.
        /// </param>
        /// <param name="displayText">
        /// The displaying text of the cell with column's column-kind.
        /// </param>
        bool TryGetDisplayText(object model, string fieldName, int rowIndex, object value, ref string displayText);
    }
}
