namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// Content type icon column view model.
/// </summary>
public class ContentTypeIconColumnViewModel : ColumnViewModel
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ContentTypeIconColumnViewModel"/> class.
    /// </summary>
    public ContentTypeIconColumnViewModel() => AllowBestFit = false;

    /// <summary>
    /// Wraps the base text so log lines show the column kind.
    /// </summary>
    public override string ToString() => $"ContentTypeIconColumn({base.ToString()})";
}
