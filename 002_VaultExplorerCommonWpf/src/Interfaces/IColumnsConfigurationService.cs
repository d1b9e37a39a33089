/*
 * Contract for a service that configures selected columns from initial visibility settings and a
 * vault, returning a bool.
 */
using System.Collections.Generic;
using Altium.Controls.Wpf.ColumnSettings;
using DXP;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IColumnsConfigurationService
    {
        bool ConfigureSelectedColumns(IEnumerable<ColumnVisibilityViewModel> initialVisibility, IEDMS_Vault vault);
    }
}
