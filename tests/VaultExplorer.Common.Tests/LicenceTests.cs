/*
 * Covers the licence checks against a test host that denies every licence. LicenseAccessibility
 * hides some parameters, aspects by plug-in and content type, some item types and some folder
 * types. FeatureHelper asks the server about a feature once per session handle and caches the
 * answer. IsEnterpriseVault compares a vault with the one an installed ServerManager reports. That
 * ServerManager is set globally, so the test resets it afterwards.
 */
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Licensing;
using VaultExplorer.Common.Utils;
using Xunit;
#pragma warning disable CS0618 // PluginDescriptor is marked obsolete; it is the plain descriptor an aspect carries.

namespace VaultExplorer.Common.Tests
{
    /// <summary>
    /// What the licence checks hide and what stays: the host answers every licence question no.
    /// </summary>
    public class LicenceTests
    {
        private const string WhereUsedPlugin = "C5F55F1D-BFB9-40D3-A1AB-9C362152BDA4";
        private const string LifeCyclePlugin = "B7853954-5A76-40A1-A555-A89FFC228889";

        /// <summary>
        /// An aspect is identified only by its plug-in GUID, and the second argument is null.
        /// </summary>
        private static AspectViewInfo Aspect(string pluginGuid) => new AspectViewInfo(new Entities.PluginDescriptor { GUID = pluginGuid }, null);

        [Fact]
        public void UnlicensedParametersAspectsItemsAndFoldersAreHiddenTheRestStays()
        {
            var host = new TestHost();
            var vault = host.Vault;
            // The vault reports design-reuse support, but the licence for it is still refused.
            vault.Features.Add("DesignReuseSupport");

            // "State" is hidden without a licence, while "Description" is always shown.
            Assert.False(LicenseAccessibility.IsParameterAllowed(vault, "State"));
            Assert.True(LicenseAccessibility.IsParameterAllowed(vault, "Description"));

            // The where-used aspect is hidden only for the component content type.
            Assert.False(LicenseAccessibility.IsAspectAllowed(Aspect(WhereUsedPlugin), vault, TestHost.ComponentContentType));
            Assert.True(LicenseAccessibility.IsAspectAllowed(Aspect(WhereUsedPlugin), vault, "OTHER"));
            // The lifecycle aspect is hidden for any content type.
            Assert.False(LicenseAccessibility.IsAspectAllowed(Aspect(LifeCyclePlugin), vault, "OTHER"));
            Assert.True(LicenseAccessibility.IsAspectAllowed(Aspect("ANY"), vault, TestHost.ComponentContentType));

            var outjob = vault.AddItem("OJ-1", host.Components, "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE");
            var block = vault.AddRevision(vault.AddItem("BLK-1", host.Components, "E9AD78C4-DF30-4278-A945-7C2E422802EA"), "1");
            // Both item types checked here are refused, while the component stays allowed.
            Assert.False(LicenseAccessibility.IsItemAllowed(outjob, vault));
            Assert.False(LicenseAccessibility.IsItemRevisionAllowed(block, vault));
            Assert.True(LicenseAccessibility.IsItemAllowed(host.Resistor, vault));
            Assert.True(LicenseAccessibility.IsItemRevisionAllowed(host.ResistorRevision, vault));

            // Both folder types checked here are refused, while the untyped Components folder
            // stays.
            Assert.False(LicenseAccessibility.IsFolderAllowed(vault.AddFolder("Snippets", null, "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5"), vault));
            Assert.False(LicenseAccessibility.IsFolderAllowed(vault.AddFolder("Harness", null, "1617A8B0-BFB2-47D8-883A-A0C88D038587"), vault));
            Assert.True(LicenseAccessibility.IsFolderAllowed(host.Components, vault));
        }

        [Fact]
        public void FeatureSupportIsAskedOfTheServerOncePerSession()
        {
            var vault = new TestHost().Vault;
            vault.Features.Add("PartRequestsSupport");
            Assert.True(FeatureHelper.FeatureIsSupported(vault, "PartRequestsSupport"));
            Assert.False(FeatureHelper.FeatureIsSupported(vault, "DesignReuseSupport"));

            vault.Features.Clear();
            // The features are cleared but the answer comes from the cache, because the session is
            // the same.
            Assert.True(FeatureHelper.FeatureIsSupported(vault, "PartRequestsSupport"));
            vault.SessionHandle = "";
            // A new session handle forces a new server query, which now finds no support.
            Assert.False(FeatureHelper.FeatureIsSupported(vault, "PartRequestsSupport"));
        }

        [Fact]
        public void EnterpriseVaultIsTheServersOwnUnlessItIsTheLiveService()
        {
            var host = new TestHost();
            var other = host.Host.AddVault("Other");
            // Install sets the global server manager, which the finally block clears so later
            // tests are not affected.
            new ServerManager { EnterpriseVault = host.Vault }.Install();
            try
            {
                Assert.True(Helpers.IsEnterpriseVault(host.Vault));
                Assert.False(Helpers.IsEnterpriseVault(other));
                // The live-service URL is recognised even in capitals, and that vault is not
                // treated as the enterprise vault.
                host.Vault.ServiceUrl = "HTTP://vault.live.altium.com";
                Assert.False(Helpers.IsEnterpriseVault(host.Vault));
            }
            finally
            {
                EDP.Utils.DXPServerManager = null;
            }
        }

        [Fact]
        public void TheInstalledHostRefusesTheEditorsLicenceAndEveryFeature()
        {
            var vault = new TestHost().Vault;

            // The host refuses the editor's licence, and with it both the plain and the suffixed
            // design-reuse feature checks.
            Assert.False(Helpers.GetIsEditorsLicense());
            Assert.False(FeatureHelper.FeatureIsAllowed(vault, "DesignReuse"));
            Assert.False(FeatureHelper.SuffixedFeatureIsAllowed(vault, "DesignReuse"));
        }
    }
}
