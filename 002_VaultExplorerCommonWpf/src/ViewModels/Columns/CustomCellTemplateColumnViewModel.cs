using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

public class CustomCellTemplateColumnViewModel : ColumnViewModel, ICellTemplateNameProvider
{
    /// <summary>
    /// Name of the cell template resource used to draw this column's cells.
    /// </summary>
    public string CellTemplateName { get; set; }

    /// <summary>
    /// The label reads CellStyle, but the value printed is CellTemplateName.
    /// </summary>
    public override string ToString() => $"CustomCellTemplate({base.ToString()}, CellStyle:{CellTemplateName})";
}
