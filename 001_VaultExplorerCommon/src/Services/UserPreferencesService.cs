/*
 * Loads and saves which columns a grid shows, keyed by settings and section IDs, through
 * ColumnSettingsHelper. Reading drops columns hidden for the user and columns the vault's license
 * does not allow. Saving keeps only columns visible to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DXP;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Licensing;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Services
{
    [Export(typeof(IUserPreferencesService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class UserPreferencesService : IUserPreferencesService
    {
        public IList<string> GetVisibleColumns(string settingsId, string settingsSectionId, IEDMS_Vault vault, IList<string> customDefaultColumns = null)
        {
            List<string> columns = null;
            try
            {
                columns = ColumnSettingsHelper.LoadColumnsVisibility(settingsId, settingsSectionId, customDefaultColumns).ToList();
                columns.RemoveAll(ColumnVisibilityHelper.IsHiddenForUser);
                columns.RemoveAll(col => !LicenseAccessibility.IsParameterAllowed(vault, col));
            }
            catch (Exception ex)
            {
                // Any failure is logged and null is returned, which UpdateColumnsVisibility
                // reports as false.
                Logger.Debug(ex);
            }

            return columns;
        }

        public void SetVisibleColumns(string settingsId, string settingsSectionId, IEnumerable<string> columns)
        {
            ContractsHelper.RequiresNotNullArgument(columns, nameof(columns));
            ColumnSettingsHelper.SaveColumnsVisibility(columns.Where(ColumnVisibilityHelper.IsVisibleForUser).ToList(), settingsId, settingsSectionId);
        }

        public bool UpdateColumnsVisibility(string settingsId, string settingsSectionId, IDictionary<string, bool> columns, IEDMS_Vault vault)
        {
            ContractsHelper.RequiresNotNullArgument(columns, nameof(columns));

            var savedVisibleColumns = GetVisibleColumns(settingsId, settingsSectionId, vault);
            if (savedVisibleColumns == null)
            {
                return false;
            }

            // The keys are copied first so the loop does not enumerate the dictionary it writes
            // to.
            foreach (var key in columns.Keys.ToList())
            {
                // Each existing key becomes true only when it is in the saved list, and no keys
                // are added; for example, saved [Name, Size] turns {Name:false, Owner:true} into
                // {Name:true, Owner:false}.
                columns[key] = savedVisibleColumns.Contains(key);
            }

            return true;
        }
    }
}
