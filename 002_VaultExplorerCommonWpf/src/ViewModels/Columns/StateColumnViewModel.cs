namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// State column view model.
/// </summary>
public class StateColumnViewModel : ColumnViewModel
{
    /// <summary>
    /// Best fit is turned off for state columns, the same as for icon columns.
    /// </summary>
    public StateColumnViewModel() => AllowBestFit = false;

    public override string ToString() => $"StateColumn({base.ToString()})";
}
