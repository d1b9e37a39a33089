namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Attach to a view-model and create logic for specify
    /// the <see cref="DevExpress.Xpf.Grid.GridColumn.CellTemplate"/> resource for a column with the given name <br/>
    /// </summary>
    /// <remarks>
    /// IMPORTANT: For any column with have to exists corresponding data-template resource on XAML/code-side.
    /// Please check /Resources/DataGridCellFormatters/ListColumns.xaml for examples of data-template definition.
    /// </remarks>
    public interface ICellTemplateNameProvider
    {
        /// <summary>
        /// Key of the data-template resource for the column; each returned name needs a matching
        /// template.
        /// </summary>
        string CellTemplateName { get; }
    }
}
