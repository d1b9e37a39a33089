namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Used with response to <see cref="DevExpress.Xpf.Grid.GridControl.CustomUnboundColumnData"/>event.
    /// </summary>
    public interface ICustomUnboundColumnDataHandler
    {
        /// <summary>
        /// Trying to provide a result for working with an unbound cell.
        /// </summary>
        /// <param name="model">
        /// The row-model, which where an unbound cell is located.
        /// </param>
        /// <param name="fieldName">
        /// The field name of an unbound column, which corresponds the column where an unbound cell is located.
        /// </param>
        /// <param name="rowIndex">
        /// The visual index of the insetead of where an unbound cell is located.
        /// </param>
        /// <param name="isGetData">
        /// <see langword="true"/> - get value is requested, <see langword="false"/> - set value is requested.
        /// </param>
        /// <param name="value">
        /// In/Out parameter for provided a value that have to calculated or to provide a value that
        /// has to be set into a model.
        /// Without a response to get this value null-ed when a delegate is called.
        /// </param>
        /// <returns>
        /// Whether or not this delegate provided a value, <see langword="true"/> - provided,
        /// <see langword="false"/> - not-provided.
        /// </returns>
        bool Handled(object model, string fieldName, int rowIndex, bool isGetData, ref object value);
    }   
}
