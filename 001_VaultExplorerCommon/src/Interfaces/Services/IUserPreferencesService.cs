using System.Collections.Generic;
using DXP;

namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// The user's saved column choices per settings id and section.
    /// </summary>
    public interface IUserPreferencesService
    {
        /// <summary>
        /// Null when nothing could be loaded.
        /// </summary>
        IList<string> GetVisibleColumns(string settingsId, string settingsSectionId, IEDMS_Vault vault, IList<string> customDefaultColumns = null);

        void SetVisibleColumns(string settingsId, string settingsSectionId, IEnumerable<string> columns);

        bool UpdateColumnsVisibility(string settingsId, string settingsSectionId, IDictionary<string, bool> columns, IEDMS_Vault vault);
    }
}
