/*
 * Shows the column chooser dialog for a vault view, offering only the columns that pass both a
 * per-user visibility check and a licence check against the given vault. The returned bool is the
 * dialog's own result, passed straight back to the caller.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Altium.Controls.Wpf.Extensions;
using DXP;
using VaultExplorer.Common.Licensing;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Services
{
    [Export(typeof(IColumnsConfigurationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ColumnsConfigurationService : IColumnsConfigurationService
    {
        public bool ConfigureSelectedColumns(IEnumerable<Altium.Controls.Wpf.ColumnSettings.ColumnVisibilityViewModel> columnsVisibility, IEDMS_Vault vault)
        {
            return Altium.Controls.Wpf.SelectColumns.ShowDialog(
                columnsVisibility.Where(item => VisibilityPredicate(item, vault)).ToArray().ToList(),
                true,
                new HelpWindowDecorator("VaultExplorer", null, null),
                ColumnSettingsHelper.GetRegKey(),
                true);
        }

        private static bool VisibilityPredicate(Altium.Controls.Wpf.ColumnSettings.ColumnVisibilityViewModel item, IEDMS_Vault vault)
        {
            // Both conditions must hold for a column to be offered. Because && short-circuits, the
            // licence check is skipped for a field already hidden from the user.
            return ColumnVisibilityHelper.IsVisibleForUser(item.FieldName) && LicenseAccessibility.IsParameterAllowed(vault, item.FieldName);
        }
    }
}
