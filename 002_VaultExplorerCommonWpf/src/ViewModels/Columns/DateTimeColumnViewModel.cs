namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// Date time column view model.
/// </summary>
public class DateTimeColumnViewModel : ColumnViewModel
{
    /// <summary>
    /// default value for <see cref="DisplayFormat"/>.
    /// </summary>
    public string DisplayFormat { get; set; } = "G";

    public override string ToString() => $"DateTimeColumn({base.ToString()})";
}
