namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Attach to a view-model and create logic for <see cref="DevExpress.Xpf.Grid.TableView.CellStyle"/> <br/>
    /// </summary>
    /// <remarks>
    /// Do not forget specify style on XAML/code side.
    /// </remarks>
    public interface ICellStyleNameProvider
    {
        /// <summary>
        /// Resource key of a cell style; the style must exist for the key to resolve.
        /// </summary>
        string CellStyleName { get; }
    }
}
