/*
 * Covers the static helpers that the views share. These build navigation contexts and folder DXP
 * commands and parse their parameter strings. They also resolve folder paths by GUID, step and pad
 * revision ids for each sequence, look up content-type names and icon keys, walk trees parent
 * first and order visible indexes. Each test uses a fresh TestHost or plain data, so the tests do
 * not depend on one another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Utils;
using Xunit;
using C = VaultExplorer.Common.Constants.Constants;

namespace VaultExplorer.Common.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void NavigationToARevisionFocusesItsFolderAndItemAndForcesARefresh()
        {
            var host = new TestHost();
            // PageSize is carried into the context as the text "50".
            var arg = new VaultStateEventArg { VaultGUID = host.Vault.GUID, RevisionGUID = host.ResistorRevision.GUID, PageSize = 50 };

            // The revision's folder and item are found in the vault, so the context can focus on
            // both.
            var context = Helpers.GetNavigationParameters(arg, host.Vault.CreateAsyncContext());

            Assert.Equal(new[] { host.Resistors.GUID, host.Resistor.GUID, "50" },
                new[] { "Nav_FocusFolderGUID", "Nav_FocusItemGUID", "Nav_PageSize" }.Select(n => context.GetParameter(n, "")));
            Assert.True(Helpers.ContainsForceRefresh(context));
            // A context without the navigation parameters has no force-refresh flag.
            Assert.False(Helpers.ContainsForceRefresh(host.Vault.CreateAsyncContext()));
            // The flag set starts with the default flag. After the call it holds only
            // ForceRefresh.
            var flags = Helpers.GetVaultFlagsFromContext(context, new TEDMS_VaultFlagSet { TEDMS_VaultFlag.eEDMVF_Default });
            Assert.Equal(new[] { TEDMS_VaultFlag.eEDMVF_ForceRefresh }, flags.ToArray());
        }

        [Fact]
        public void DxpCommandsCarryTheFolderPathAndArgumentsOnce()
        {
            var command = Helpers.GetDxpCommandByFolderPath("V1", @"Components\Resistors");
            // "Page" is appended twice, first with "2" and then with "3".
            command = Helpers.AppendArgument(Helpers.AppendArgument(command, "Page", "2"), "Page", "3");

            Assert.Equal(@"Components\Resistors", Helpers.GetFolderPathFromDxpCommand(command));
            // The parsed command holds Page=2, the first value. The folder path comes back with
            // its backslash intact.
            Assert.Equal(new Dictionary<string, string> { ["VaultGUID"] = "V1", ["Plugin"] = "Folders", ["FolderPath"] = @"Components\Resistors", ["Page"] = "2" },
                Helpers.ParseQueryString(command));
            Assert.Equal(string.Format(C.NavigateRevisionIdDxpCommandFormat, "V1", "R1"), Helpers.GetDxpCommandByRevisionGuid("V1", "R1"));
            // Appending to an empty command still puts "&" before the pair.
            Assert.Equal("&A=1", Helpers.AppendArgument("", "A", "1"));
            // Keys must match exactly: "XA=A" does not count for key "A", so the value is "B".
            Assert.Equal("B", ParseParametersHelper.GetFirstValue("XA=A|A=B", "A"));
            // Key matching ignores case ("a" matches "A"), values are split on commas, and the
            // empty entry between ",," is dropped.
            Assert.Equal(new[] { "1", "2" }, ParseParametersHelper.GetValues("x=0|a=1,,2", "A"));
            // A key that is not present gives null, not an empty string.
            Assert.Null(ParseParametersHelper.GetFirstValue("A=1", "B"));
            Assert.EndsWith(@"Docs\Pages&Page=2", Helpers.AppendArgument(Helpers.GetDxpCommandByFolderPath("V1", @"Docs\Pages"), "Page", "2"));
            // Values are URL-decoded: "R%26D" becomes "R&D" and is not split at the decoded "&".
            Assert.Equal(new Dictionary<string, string> { ["Name"] = "R&D", ["Filter"] = "x" }, Helpers.ParseParameters("Name=R%26D&Filter=x"));
            // A key given with a trailing "=" still matches.
            Assert.Equal("2", ParseParametersHelper.GetFirstValue("X=1|A=2", "A="));
            // Only the first "=" splits key from value, so "x=y" stays whole.
            Assert.Equal(new[] { "x=y" }, ParseParametersHelper.GetValues("A=x=y", "A"));
            // An empty value gives no entries rather than one empty string.
            Assert.Empty(ParseParametersHelper.GetValues("ItemGUID=", "ItemGUID"));
            // The extra arguments set the separators: "|" between pairs, "," between values and
            // ":" between key and value.
            Assert.Equal(new[] { "1", "2" }, ParseParametersHelper.GetValues("A:1,2", "A", "|", ",", ":"));
        }

        [Fact]
        public void FolderPathsAndLookupsWalkTheVaultTree()
        {
            var host = new TestHost();
            var all = host.Vault.GetAllFolders(new TEDMS_VaultFlagSet(), null, null).GetFolders();

            // The GUID is passed in lowercase and still matches, so the lookup ignores case.
            Assert.Equal(@"Components\Resistors", Helpers.FolderVaultPath(host.Resistors.GUID.ToLowerInvariant(), all));
            Assert.Equal(string.Empty, Helpers.FolderVaultPath("NO-SUCH-FOLDER", all));
            Assert.Same(host.Resistors, Helpers.GetFolderByGUID(host.Vault, host.Resistors.GUID));
            Assert.Null(Helpers.GetFolderByGUID(host.Vault, "NO-SUCH-FOLDER"));
        }

        [Fact]
        public void RevisionIdsIncrementAndPadByTheirSequence()
        {
            // Examples: AlphaUpper carries "AZ" to "BA" and grows "ZZ" to "AAA". The ASME sequence
            // goes from "H" to "J", skipping "I", and from "Y" to "AA". NumericZero with width 3
            // keeps the zeros, so "009" becomes "010". For NumericOne the value "x" gives "1".
            Assert.Equal(new[] { "BA", "AAA", "J", "AA", "010", "1" }, new[]
            {
                Helpers.IncrementRevId(RevisionSequence.AlphaUpper, 1, "AZ"),
                Helpers.IncrementRevId(RevisionSequence.AlphaUpper, 1, "ZZ"),
                Helpers.IncrementRevId(RevisionSequence.AsmeY1435M, 1, "H"),
                Helpers.IncrementRevId(RevisionSequence.AsmeY1435M, 1, "Y"),
                Helpers.IncrementRevId(RevisionSequence.NumericZero, 3, "009"),
                Helpers.IncrementRevId(RevisionSequence.NumericOne, 1, "x"),
            });
            // PadRevisionId pads "B" on the left with the sequence's first letter to width 3
            // ("AAB"). NumericOne starts at "01" with width 2. The "AlphaLower" name parses to a
            // sequence that starts at "a".
            Assert.Equal(new[] { "AAB", "01", "a" }, new[]
            {
                Helpers.PadRevisionId(RevisionSequence.AlphaUpper, 3, "B"),
                Helpers.GetInitialRevId(RevisionSequence.NumericOne, 2),
                Helpers.GetInitialRevId(Helpers.ULB_RevisionSequenceFromString("AlphaLower"), 1),
            });
            // The two levels give the initial id "A.1": "A" from the AlphaUpper level and "1" from
            // the NumericOne level, joined by the "." separator.
            var scheme = new Scheme(new Level(0, "NumericOne", ""), new Level(1, "AlphaUpper", "."));
            var revision = new Revision();
            // The same id is written into the revision, so GetInitialRevisionId and the stored id
            // agree.
            Helpers.SetItemRevisionInitialRevisionId(revision, scheme, new List<string>());
            Assert.Equal(new[] { "A.1", "A.1" }, new[] { Helpers.GetInitialRevisionId(scheme, new List<string>()), revision.GetRevisionId() });
            // The "[NO ITEM NAMING SCHEME]" placeholder counts as no scheme, while a real pattern
            // does not.
            Assert.True(NamingSchemeHelper.IsEmpty("[NO ITEM NAMING SCHEME]"));
            Assert.False(NamingSchemeHelper.IsEmpty("CMP-{00000}"));
        }

        [Fact]
        public void ConstantsLookUpFriendlyNamesAndIconKeys()
        {
            Assert.Equal("Component", C.GetFriendlyNameFromContentTypeGUID(TestHost.ComponentContentType));
            // The GUID lookup is case sensitive, so a lowercased GUID gives the unknown-type name.
            Assert.Equal(C.CContentTypeFriendlyNameUnknownType, C.GetFriendlyNameFromContentTypeGUID(TestHost.ComponentContentType.ToLowerInvariant()));
            Assert.Equal(TestHost.ComponentContentType, C.GetContentTypeGUIDFromDFriendlyName("Component"));
            // A folder type maps to the generic folder icon key, while an item content type maps
            // to UnknownItemType.
            Assert.Equal(C.FolderTypeGUIDGenericFolder, C.GetGenericOrUnknownIconKey(C.FolderTypeGUIDComponentLibrary));
            Assert.Equal(C.UnknownItemType, C.GetGenericOrUnknownIconKey(TestHost.ComponentContentType));
        }

        [Fact]
        public void TreesAreWalkedParentFirstInTheOrderGiven()
        {
            var children = new Dictionary<string, string[]> { ["A"] = new[] { "A1", "A2" }, ["B"] = new[] { "B1" } };

            // "A" fails the test (length 1), so its children are searched before "B". "A1" matches
            // first, and the search stops there.
            Assert.Equal("A1", HierarchicalDataHelper.FindFirstInTree(new[] { "A", "B" }, n => children.TryGetValue(n, out var c) ? c : null, n => n.Length == 2));
        }

        [Fact]
        public void HiddenIndexesSortLast()
        {
            // -1 marks a hidden index.
            var indexes = new List<int> { 3, -1, 0, -1, 1 };
            indexes.Sort(VisibleIndexComparisonHelper.Default);
            // Visible indexes come first in ascending order, and every -1 goes to the end.
            Assert.Equal(new[] { 0, 1, 3, -1, -1 }, indexes);
        }

        /// <summary>A revision naming scheme made of the given levels.</summary>
        private sealed class Scheme : HostStandIn.Record, IULB_RevisionNamingScheme
        {
            /// <summary>
            /// Levels are kept in the order given and returned by position.
            /// </summary>
            private readonly Level[] levels;
            public Scheme(params Level[] levels) { this.levels = levels; }
            public int GetLevelCount() => levels.Length;
            public IULB_RevisionNameLevel GetLevel(int argIndex) => levels[argIndex];
        }

        private sealed class Level : IULB_RevisionNameLevel
        {
            private readonly int level;
            private readonly string sequence, separator;
            public Level(int level, string sequence, string separator) { this.level = level; this.sequence = sequence; this.separator = separator; }
            public int GetLevel() => level;
            public string GetSequence() => sequence;
            /// <summary>
            /// Every level reports a minimum width of 1.
            /// </summary>
            public int GetMinimumWidth() => 1;
            public string GetSeparator() => separator;
        }
    }
}
