/*
 * Stores and restores the list of visible grid columns per folder as one comma-joined string in
 * the vault options file, and builds a registry path under the application key. Commas inside
 * column names are escaped as "&#44;" on save and restored on load, so the separator stays
 * unambiguous.
 */
using DXP;
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// <see cref="tagAPP_PREF_CATEGORY"/>
    /// </summary>
    public static class ColumnSettingsHelper
    {
        /// <summary>
        /// HKEY_CURRENT_USER is added to popup like others using.
        /// </summary>
        private const string CRegKeyPathFmt = @"HKEY_CURRENT_USER\{0}\Forms\TEditVisibleColumnsForm";
        private const string CValuesSeparator = ",";
        private const string CCommaSubstitute = @"&#44;";
        /// <summary>
        /// Fallback used when nothing is stored and no custom defaults are passed.
        /// </summary>
        private static List<string> defaultColumns = new List<string>() { "HRID", "State", "Comment", "Description", "Name", "Item ID" };

        public static string GetRegKey()
        {
            var regKeyPath = string.Empty;

            string appKey = IClientHelper.GetClientAPI(GlobalVars.Client).SpecialKey_SoftwareAltiumAppDXP();
            // The result stays an empty string when the client reports no application key.
            if (!string.IsNullOrEmpty(appKey))
                regKeyPath = string.Format(CRegKeyPathFmt, appKey);
            return regKeyPath;
        }

        /// <summary>
        /// A null list saves nothing. An empty list writes an empty string, which
        /// LoadColumnsVisibility treats as nothing stored. Example: the columns Name and "A,B" are
        /// written as Name,A&amp;#44;B.
        /// </summary>
        public static void SaveColumnsVisibility(List<string> visibleColumns, string folderGuid, string valueName)
        {
            if (visibleColumns == null) return;

            var iniFileSection = VaultManager.Instance.OptionsManager.GetVaultIniSection(CLayoutOptionsKey.Vault, folderGuid);

            IEnumerable<string> values = visibleColumns.Select(FormatValue);
            string regValue = string.Join(CValuesSeparator, values);
            VaultManager.Instance.OptionsManager.WriteString(iniFileSection, valueName, regValue);
        }

        /// <param name="customDefaultColumns">Can be used for folders<br/>
        /// grid columns of which can't be configured by user, should<br/>
        /// be specified in this way.</param>
        public static List<string> LoadColumnsVisibility(string folderGuid, string valueName, IList<string> customDefaultColumns = null)
        {
            List<string> columns = new List<string>();
            var iniFileSection = VaultManager.Instance.OptionsManager.GetVaultIniSection(CLayoutOptionsKey.Vault, folderGuid);
            var str = VaultManager.Instance.OptionsManager.ReadString(iniFileSection, valueName, string.Empty);
            if (string.IsNullOrEmpty(str))
            {
                // Custom defaults win only when they are non-null and non-empty. Either way a new
                // list is returned, so callers can change it without touching the defaults.
                IList<string> subDefaultColumns = customDefaultColumns != null && customDefaultColumns.Count > 0 ? customDefaultColumns : defaultColumns;
                columns.AddRange(subDefaultColumns);
            }
            else
            {
                // Empty entries are dropped, so a stored value such as "Name,,State" yields just
                // Name and State.
                IEnumerable<string> values = str.Split(new[] { CValuesSeparator }, System.StringSplitOptions.RemoveEmptyEntries).Select(UnformatValue);
                columns.AddRange(values);
            }
            return columns;
        }

        private static string FormatValue(string value)
        {
            return value.Replace(CValuesSeparator, CCommaSubstitute);
        }

        private static string UnformatValue(string value)
        {
            return value.Replace(CCommaSubstitute, CValuesSeparator);
        }
    }
}
