/*
 * Tests parameter handling. It checks which collector the vault's features select and the names it
 * gathers from components under target folders, and building encoded raw-search conditions. It
 * also covers encoding and decoding parameter names, and folder-level settings for which
 * parameters are shown, taken from the nearest ancestor folder configured for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Utils.ParametersCollector;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ParametersTests
    {
        /// <summary>
        /// The collector type follows the feature the vault reports. RawParamsSearchSupport and
        /// RawSearchSupport pick the two raw collectors, and an empty feature falls back to the
        /// plain search collector.
        /// </summary>
        [Theory]
        [InlineData("RawParamsSearchSupport", typeof(RawSearchParametersVaultComponentParametersCollector))]
        [InlineData("RawSearchSupport", typeof(RawSearchVaultComponentParametersCollector))]
        [InlineData("", typeof(SearchVaultComponentParametersCollector))]
        public void CollectsTheParameterNamesOfComponentsUnderTheTargetFolders(string feature, Type strategy)
        {
            var host = new TestHost();
            host.Vault.Features.Add(feature);
            host.Vault.Features.Add("NewComponentName");
            host.Vault.ContentTypes[TestHost.ComponentContentType] = "Component";
            // LifeCycle is set on the revision but is not among the expected names. The item in
            // Other lies outside the target folder, so its Secret is left out too.
            host.ResistorRevision.SetParameter("Part No.", "RC0603").SetParameter("Resistance", "4.7k").SetParameter("LifeCycle", "Released");
            var elsewhere = host.Vault.AddItem("CMP-0002", host.Vault.AddFolder("Other"), TestHost.ComponentContentType, host.LifeCycle);
            host.Vault.AddRevision(elsewhere, "1").SetParameter("Secret", "x");

            var collector = ComponentParametersCollector.CreateCollector(host.Vault);
            int completed = 0;
            collector.OnComplete += (s, e) => completed++;
            // Run completes within the call, so OnComplete has fired exactly once by the time it
            // returns.
            collector.Run(new List<string> { host.Components.GUID });

            Assert.IsType(strategy, collector);
            Assert.Equal(1, completed);
            Assert.Equal(new[] { "Part No.", "Resistance" }, collector.Parameters.OrderBy(p => p));
        }

        [Fact]
        public void EncodedConditionsFindTheRevisionBySearch()
        {
            var host = new TestHost();
            var options = new RawSearchOptions();
            var root = options.CreateBooleanCondition();

            root.AddEncodedStrictCondition(TEDM_SearchConditionOccur.EDM_SCO_MUST, "ItemHRID", "CMP-0001");
            root.AddEncodedWildcardCondition(TEDM_SearchConditionOccur.EDM_SCO_MUST, "Id", "r_");
            // A blank field name adds no condition, so the root keeps two.
            root.AddEncodedStrictCondition(TEDM_SearchConditionOccur.EDM_SCO_MUST, " ", "ignored");
            // The search matches one revision, the resistor's.
            var hits = host.Vault.RawSearchVault(options, new TEDMS_VaultFlagSet()).GetResult();

            Assert.Equal(2, ((BooleanCondition)root).Items.Count);
            Assert.Equal(1, hits.GetSearchItemCount());
            Assert.Equal(host.ResistorRevision.GUID, hits.GetSearchItem(0).GetGUID());
        }

        [Fact]
        public void ParameterNamesEncodeAndDecode()
        {
            // Encoding turns a character into an underscore and its two hex digits, so a space
            // gives _20 and a full stop _2E, then adds the facet suffix. The three names listed
            // next get the non-facet suffix instead.
            Assert.Equal("Part_20No_2E" + EncodingUtils.CSuffixFacet, EncodingUtils.EncodeVaultParameterName("Part No."));
            Assert.Equal("Part No.", EncodingUtils.DecodeVaultParameterName("Part_20No_2E" + EncodingUtils.CSuffixFacet));
            Assert.Equal(new[] { "FolderFullPath", "ItemGUID", "Id" }.Select(n => n + EncodingUtils.CSuffixNonFacet),
                new[] { "FolderFullPath", "ItemGUID", "Id" }.Select(EncodingUtils.EncodeVaultParameterName));
            // An underscore not followed by a valid hex pair decodes to "?" and the letters after
            // it stay, while _5F gives "_".
            Assert.Equal("a?zz_", EncodingUtils.DecodeVaultParameterName("a_zz_5F"));
            Assert.Equal(new[] { "State", "Note", "Volt" }, new[] { "lifecycle", "ReleaseNote", "VoltD^n@m1c" }.Select(ParameterNameConverter.ConvertParameterToColumnName));
        }

        [Fact]
        public void VisibleParametersComeFromTheNearestFolderConfiguredForThem()
        {
            var host = new TestHost();
            var smd = host.Vault.AddFolder("Smd", host.Resistors);
            VisibilityParametersProvider.SetConfigureVisibilityOnAdd(host.Vault, host.Components, true);
            VisibilityParametersProvider.SetParameterVisible(host.Vault, host.Components, "Part No.", true);
            VisibilityParametersProvider.SetParameterVisible(host.Vault, host.Components, "ParameterVisibility_Value", true);
            VisibilityParametersProvider.SetParameterVisible(host.Vault, host.Components, "Tolerance", false);
            host.Resistors.SetParameter("ConfigureVisibilityOnAdd", "False");

            // Smd and Resistors have no visible list of their own, so Smd takes the one from
            // Components. The stored name "ParameterVisibility_Value" comes back as Value, and
            // hidden Tolerance is left out.
            Assert.Equal(new[] { "Part No.", "Value" }, VisibilityParametersProvider.GetVisibleParameters(host.Vault, smd));
            Assert.Empty(VisibilityParametersProvider.GetVisibleParameters(host.Vault, host.Vault.AddFolder("Other")));
            // The result here follows the default argument, True for true and False for false.
            Assert.True(VisibilityParametersProvider.GetConfigureVisibilityOnAdd(host.Vault, smd, true));
            Assert.False(VisibilityParametersProvider.GetConfigureVisibilityOnAdd(host.Vault, smd, false));

            // Visibility is kept as a folder parameter named with the prefix. Setting it again
            // changes that parameter's default value to False instead of adding another.
            var partNo = host.Components.Parameters.Single(p => p.HRID == "ParameterVisibility_Part No.");
            VisibilityParametersProvider.SetParameterVisible(host.Vault, host.Components, "ParameterVisibility_Part No.", false);
            Assert.Equal("False", partNo.DefaultValue);

            // Removing clears every visibility parameter but leaves ConfigureVisibilityOnAdd on
            // the folder.
            VisibilityParametersProvider.RemoveAllVisibilityParamters(host.Vault, host.Components);
            Assert.Equal(new[] { "ConfigureVisibilityOnAdd" }, host.Components.Parameters.Select(p => p.HRID));
        }
    }
}
