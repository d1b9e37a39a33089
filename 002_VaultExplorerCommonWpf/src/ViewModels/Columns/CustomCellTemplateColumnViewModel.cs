/*
 * Adds a cell template name to the column settings. The name is exposed through
 * ICellTemplateNameProvider and shown by ToString.
 */
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

public class CustomCellTemplateColumnViewModel : ColumnViewModel, ICellTemplateNameProvider
{
    public string CellTemplateName { get; set; }

    public override string ToString() => $"CustomCellTemplate({base.ToString()}, CellTemplate:{CellTemplateName})";
}
