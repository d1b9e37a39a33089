namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// Single line text column.
/// </summary>
public sealed class SingleLineTextColumnViewModel : ColumnViewModel
{
    /// <summary>
    /// Only the type name in the text sets it apart from the base column.
    /// </summary>
    public override string ToString() => $"SingleLineTextColumnViewModel({base.ToString()})";
}
