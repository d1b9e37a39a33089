/*
 * Lets a grid of revision-aspect columns pick, order and remember its visible columns per vault
 * and settings key. SelectColumnsCore configures cloned columns through
 * ColumnsConfigurationService, saves the visible ones, then reapplies the saved list to the live
 * columns with ApplyColumnsVisibilityPreferencesCore. ColumnsOrderChangedCommand saves user
 * reorders directly. The shared BusyMonitor marks blocks where the code changes columns itself;
 * DoPersistChangedColumns saves nothing while such a block is open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Altium.Controls.Wpf;
using Altium.Controls.Wpf.ColumnSettings;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Wpf.ViewModels;

public abstract class RevisionAspectGridViewModelBase : RevisionAspectViewModelBase
{
    private readonly BusyMonitor columnsUpdateMonitor = new();

    public RevisionAspectGridViewModelBase()
    {
        ColumnsOrderChangedCommand = new RelayCommand<IList<ColumnVisibilityViewModel>>(DoPersistChangedColumns);
    }

    public ICommand ColumnsOrderChangedCommand { get; }

    protected BusyMonitor ColumnsUpdateMonitor => columnsUpdateMonitor;

    protected abstract string ColumnsSettingsKeyForItems { get; }

    protected abstract IList<string> ColumnsDefaultNames { get; }

    /// <summary>
    /// Falls back to an empty string when no vault ID has been set.
    /// </summary>
    protected virtual string ColumnsSettingsID => VaultID ?? string.Empty;

    protected void SelectColumnsCore(IEnumerable<ColumnVisibilityViewModel> allSourceColumns)
    {
        var isActualChangePerformed = false;
        // Clones are configured so the live columns stay unchanged unless the configuration
        // reports an actual change.
        var orderedColumns = allSourceColumns.Select(column => column.CloneVisibilityModel()).OrderBy(c => c).ToList();

        using (ColumnsUpdateMonitor.DeclareBusyBlock())
        {
            isActualChangePerformed = ColumnsConfigurationService.ConfigureSelectedColumns(orderedColumns, Vault);
            if (isActualChangePerformed)
            {
                PersistChangedColumnsImpl(orderedColumns.Where(x => x.Visible).OrderBy(x => x));
            }
        }

        if (isActualChangePerformed)
        {
            // Runs after the busy block closes and reapplies the stored list to the original
            // columns.
            ApplyColumnsVisibilityPreferencesCore(allSourceColumns);
        }
    }

    protected void ApplyColumnsVisibilityPreferencesCore(IEnumerable<ColumnVisibilityViewModel> allSourceColumns)
    {
        var items = allSourceColumns as ColumnVisibilityViewModel[] ?? allSourceColumns.ToArray();
        var savedColumns = UserPreferencesService.GetVisibleColumns(ColumnsSettingsID, ColumnsSettingsKeyForItems, Vault, ColumnsDefaultNames);
        // A null or empty saved list leaves every column as it is.
        if (savedColumns != null && savedColumns.Any())
        {
            using (ColumnsUpdateMonitor.DeclareBusyBlock())
            {
                foreach (var column in items.ToList())
                {
                    var savedColumnIndex = savedColumns.IndexOf(column.FieldName);
                    // A column is visible only if its field name is in the saved list, and its
                    // position there becomes its VisibleIndex; e.g. saved ["Name", "Rev"] makes
                    // "Rev" visible at index 1 and hides "State".
                    column.Visible = !(savedColumnIndex == -1);
                    if (column.Visible)
                    {
                        column.VisibleIndex = savedColumnIndex;
                    }
                }
            }
        }

        // A null property name raises change notification for all properties, even when nothing
        // was applied.
        OnPropertyChanged(null);
    }

    protected virtual void PersistChangedColumnsImpl(IEnumerable<ColumnVisibilityViewModel> orderedColumns)
    {
        // Field names are saved in the order the sequence arrives.
        var visibleColumns = orderedColumns.Where(x => x.Visible).Select(x => x.FieldName).ToList();
        UserPreferencesService.SetVisibleColumns(ColumnsSettingsID, ColumnsSettingsKeyForItems, visibleColumns);
    }

    private void DoPersistChangedColumns(IList<ColumnVisibilityViewModel> orderedColumns)
    {
        // Nothing is saved without a vault or while the code is changing columns itself.
        if (Vault != null && !ColumnsUpdateMonitor.IsBusy)
        {
            PersistChangedColumnsImpl(orderedColumns.Where(x => x.Visible));
        }
    }
}
