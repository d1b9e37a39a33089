/*
 * Adds a cell style name to the column settings. The name is exposed through
 * ICellStyleNameProvider and appended to the ToString text.
 */
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// Column with custom <see cref="CellStyleName"/>.
/// </summary>
public class CustomCellStyleColumnViewModel : ColumnViewModel, ICellStyleNameProvider
{
    public string CellStyleName { get; set; }

    public override string ToString() => $"CustomCellStyle({base.ToString()}, CellStyle:{CellStyleName})";
}
