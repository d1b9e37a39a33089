/*
 * Compares a state name with "Planned" ignoring case, so "planned" matches, and null returns
 * false.
 */
using System;

namespace VaultExplorer.Common.Utils
{
    public static class ItemStateHelper
    {
        #region Methods: Public

        public static bool IsPlannedStateName(string value)
        {
            return string.Equals("Planned", value, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
