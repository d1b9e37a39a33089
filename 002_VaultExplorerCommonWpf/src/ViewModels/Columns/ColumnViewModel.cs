using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Constants;

namespace VaultExplorer.Common.Wpf.ViewModels.Columns;

/// <summary>
/// View model for column settings.
/// </summary>
public class ColumnViewModel : Altium.Controls.Wpf.ColumnSettings.ColumnVisibilityViewModel
{
    /// <summary>
    /// Backing field for SortOrder, the only property here that raises change notifications; the
    /// others are plain settings.
    /// </summary>
    private GridColumnSortOrder sortOrder;
    /// <summary>
    /// Defaults to 100 until a saved or measured width replaces it.
    /// </summary>
    public double Width { get; set; } = 100.0;

    /// <summary>
    /// Min width.
    /// </summary>
    public double MinWidth { get; set; } = 16;

    /// <summary>
    /// Gets or sets Type.
    /// </summary>
    public GridColumnType Type { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> is ReadOnly.
    /// </summary>
    public bool ReadOnly { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> allows best fit.
    /// </summary>
    public bool AllowBestFit { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> can move.
    /// </summary>
    public bool CanMove { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> can resize.
    /// </summary>
    public bool CanResize { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> can group.
    /// </summary>
    public bool CanGroup { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether <see cref="ColumnViewModel"/> can sort.
    /// </summary>
    public bool CanSort { get; set; } = true;

    /// <summary>
    /// Filter settings, alongside sort and group, default to enabled unless a subclass or caller
    /// turns them off.
    /// </summary>
    public bool CanFilter { get; set; } = true;

    public GridColumnSortMode SortMode { get; set; }

    public bool ImmediateUpdateColumnFilter { get; set; }

    public GridColumnFilterPopupMode FilterPopupMode { get; set; }

    /// <summary>
    /// Gets or sets SortOrder.
    /// </summary>
    public GridColumnSortOrder SortOrder
    {
        get => sortOrder;
        set => Set(ref sortOrder, value);
    }

    /// <summary>
    /// Summary for diagnostics; Width, MinWidth and the filter settings are left out of it.
    /// </summary>
    public override string ToString() => $"{base.ToString()}, Type:{Type}, Sort:{SortOrder}, RO:{ReadOnly}, Fit:{AllowBestFit}, CanMove:{CanMove}, CanResize:{CanResize}, CanGroup:{CanGroup}, CanSort:{CanSort}, SortMode:{SortMode}";
}
