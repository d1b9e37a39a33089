using System;

namespace VaultExplorer.Common.Utils
{
    public static class ParameterNameConverter
    {
        /// <summary>
        /// Converts <c>D^n@m1c</c> decoration for system properties to 
        /// original column name of BOM node proejctions. For instance, LifeCycle --> State
        /// </summary>
        /// <param name="parameterName">Decorated parameter name. For instance, LifeCycle.</param>
        /// <returns>Plain parameter's name. For instance, 'State' for 'LifeCycle'</returns>
        public static string ConvertParameterToColumnName(string parameterName)
        {
            // The two special names are matched case-insensitively, while the decoration removal
            // below is case-sensitive.
            if (string.Equals("ReleaseNote", parameterName, StringComparison.OrdinalIgnoreCase))
            {
                return "Note";
            }

            if (string.Equals("LifeCycle", parameterName, StringComparison.OrdinalIgnoreCase))
            {
                return "State";
            }

            // Every occurrence of the decoration is removed, wherever it appears in the name.
            return parameterName.Replace("D^n@m1c", string.Empty);
        }
    }
}
