/*
 * Checks that a folder aspect view model reads its folder pane's browse options in full. It also
 * checks that the get options built for items depend on the "Show Hidden Revisions" value stored
 * in the async context. The subclass stubs the grid members and exposes the two protected option
 * getters.
 */
using System.Collections.Generic;
using Altium.Controls.Wpf.ColumnSettings;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Wpf.Classes;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>The browse options the folder pane is given reach the host and the folder aspect whole.</summary>
    public class BrowseOptionsTests
    {
        /// <summary>A folder aspect; the grid parts it leaves to descendants are not used here.</summary>
        private sealed class Aspect : FolderAspectViewModelBase
        {
            /// <summary>
            /// The option set the aspect derives from its pane, read at the moment of access.
            /// </summary>
            public HashSet<TBrowseItemsOption> Options => GetBrowseItemsOptions();
            public TEDMS_GetOptionSet ItemOptions => GetItemOptions();
            public override void Refresh() { }
            public override void ProcessDeleteItems(object argNotification) { }
            public override InterfaceListDxp GetNativeItems() => null;
            public override IULB_Item GetSelectedNativeItem() => null;
            public override InterfaceListDxp GetNativeRevisions() => null;
            public override IULB_ItemRevision GetSelectedNativeRevision() => null;
            protected override void PersistChangedColumnsImpl(IEnumerable<ColumnVisibilityViewModel> orderedColumns) { }
            protected override void DoProcessSelectionChanged(GridCommandParameterBase parameter) { }
        }

        [Fact]
        public void EveryOptionGivenToTheFolderPaneIsKept()
        {
            var frame = new FolderDetailsFrame();
            // The aspect holds the frame, so options set on the frame after this line are what the
            // aspect reads.
            var aspect = new Aspect { FolderDetailsFrame = frame };

            frame.BrowseItemsOptionSet = new TBrowseItemsOptionSet(TBrowseItemsOption.ekAllowMultiSel, TBrowseItemsOption.ekReadOnly);
            // The mask the frame reports for the two options. The expected number is fixed by the
            // option enumeration.
            Assert.Equal(40, frame.Internal_GetBrowseItemsOption().GetMask());

            var options = new[] { TBrowseItemsOption.ekDialog, TBrowseItemsOption.ekShowItemsOnly, TBrowseItemsOption.ekReadOnly };
            // The new set replaces the first one. All three options, including ekReadOnly from
            // before, must come back from the aspect.
            frame.BrowseItemsOptionSet = new TBrowseItemsOptionSet(options);
            Assert.Equal(new HashSet<TBrowseItemsOption>(options), aspect.Options);
        }

        [Fact]
        public void HiddenItemsAreLeftOutUnlessShowHiddenRevisionsIsTicked()
        {
            var host = new TestHost();
            var context = host.Vault.CreateAsyncContext();
            var aspect = new Aspect { FolderDetailsFrame = new FolderDetailsFrame() };
            // SetState with a folder and the context. With no parameter stored yet, the item
            // options exclude hidden items.
            aspect.SetState(host.Vault, host.Resistors, context);
            Assert.Contains(TEDMS_GetOption.ekGetExcludeHiddenItems, aspect.ItemOptions);

            // "Show Hidden Revisions" ticked, stored as the folder view stores it.
            context.SetParameter("UserDefinedBrowseItemsOption_2", "-1");
            // Storing "-1" on the same context removes the exclusion at the next read, so
            // ItemOptions is rebuilt on each access rather than fixed at SetState.
            Assert.DoesNotContain(TEDMS_GetOption.ekGetExcludeHiddenItems, aspect.ItemOptions);
        }
    }
}
