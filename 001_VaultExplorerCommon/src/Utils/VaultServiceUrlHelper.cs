/*
 * Appends "?cls=soap" to the vault's service URL unless it already ends with it, so a second call
 * adds nothing.
 */
using DXP;

namespace VaultExplorer.Common.Utils
{
    public static class VaultServiceUrlHelper
    {
        public static string GetVaultServiceUrl(IEDMS_Vault vault)
        {
            var serviceUrl = vault.GetServiceURL();
            if (!serviceUrl.EndsWith("?cls=soap"))
            {
                serviceUrl += "?cls=soap";
            }
            return serviceUrl;
        }
    }
}
