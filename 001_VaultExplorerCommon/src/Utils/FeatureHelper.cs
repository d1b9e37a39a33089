/*
 * Answers whether a vault session supports a feature and whether its user may use one. Support is
 * read from the vault service's VaultInfo parameters and cached per session and feature in a
 * static dictionary. Permission checks go straight to the user details on each call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Altium.Sdk.DxpAppServer;
using DXP;

namespace VaultExplorer.Common.Utils
{
    public static class FeatureHelper
    {
        /// <summary>
        /// Keyed by the session handle concatenated with the feature name. Entries are never
        /// removed here, so a cached result holds for the rest of the process.
        /// </summary>
        private static readonly IDictionary<string, bool> FeaturesCache = new ConcurrentDictionary<string, bool>();

        public static bool FeatureIsSupported( IEDMS_Vault vault, string feature )
        {
            string sessionId = vault?.GetSessionHandle();
            // No vault or no session handle means unsupported, and nothing is cached.
            if( string.IsNullOrEmpty( sessionId ) )
            {
                return false;
            }

            string cacheKey = GetCacheKey( sessionId, feature );
            if( FeaturesCache.TryGetValue( cacheKey, out bool result ) ) { return result; }

            // On a cache miss, a vault client built for this session's service URL is queried and
            // its answer is stored.
            var vaultClient = new VaultClientSM( VaultServiceUrlHelper.GetVaultServiceUrl( vault ) ) { SessionID = sessionId };
            result = vaultClient.VaultInfo.Parameters.Contains( feature );
            FeaturesCache[ cacheKey ] = result;
            return result;
        }

        // Check if the user has access to the given feature.
        // NOTE: You should always check the feature has been enabled first using FeatureIsSupported!
        public static bool FeatureIsAllowed( IEDMS_Vault vault, string featureName )
        {
            // A null vault or missing user details count as allowed.
            IEDM_User user = vault?.GetUserDetails();
            return user == null || user.IsFeatureAllowed( featureName );
        }

        public static bool SuffixedFeatureIsAllowed( IEDMS_Vault vault, string featureName )
        {
            IEDM_User user = vault?.GetUserDetails();
            return user == null || user.IsSuffixedFeatureAllowed( featureName );
        }

        private static string GetCacheKey( string sessionId, string feature )
        {
            return sessionId + feature;
        }
    }
}
