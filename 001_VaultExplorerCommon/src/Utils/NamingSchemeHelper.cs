namespace VaultExplorer.Common.Utils
{
    public class NamingSchemeHelper
    {
        #region Methods: Public

        public static bool IsEmpty(string namingScheme)
        {
            // The sentinel match is exact and case-sensitive. A null or empty value also counts as
            // no scheme.
            return string.IsNullOrEmpty(namingScheme) || namingScheme.Equals("[NO ITEM NAMING SCHEME]");
        }

        #endregion
    }
}
