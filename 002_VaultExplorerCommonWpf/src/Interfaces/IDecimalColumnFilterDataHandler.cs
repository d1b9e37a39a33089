namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Used with <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs"/>
    /// </summary>
    public interface IDecimalColumnFilterDataHandler
    {
        /// <summary>
        /// Trying to decide wither or not to assign custom items of <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs"/>.
        /// </summary>
        /// <param name="fieldName">
        /// The field name of a column, which the event corresponds.
        /// </param>
        /// <param name="displayValue">
        /// Is requested to assign as display <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs.Arg"/>.
        /// By default it is <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs.Source"/>.
        /// </param>
        /// <param name="editValue">
        /// Is requested to assign as edit <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs.Arg"/>.
        /// By default it is <see cref="DevExpress.Xpf.Grid.CustomColumnFilterValuesEventArgs.Source"/>.
        /// </param>
        /// <returns>
        /// Returns <see langword="true"/> if column is with filter-control of type <see langword="decimal"/>,
        /// otherwise returns <see langword="false"/>.
        /// </returns>
        bool IsHandled(string fieldName, ref object displayValue, ref object editValue);
    }
}
