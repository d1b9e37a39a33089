/*
 * Covers the grid row wrappers. ItemWrapper.Import chooses an item's latest revision from a search
 * result by creation date and fills the row's id, comment, note, state and state colour.
 * RevisionWrapper keys each row on the revision and its item, and asks a state provider before the
 * vault. GetRevisionsForItem filters an item's revisions out of a list or lookup and sorts them by
 * creation date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ItemRowsTests
    {
        /// <summary>What a caller holds after an item search: revisions keyed by item GUID, state changes by revision GUID.</summary>
        private static (List<KeyValuePair<string, IULB_ItemRevision>> revisions, ILookup<string, IULB_LifeCycleStateChange> changes) Search(TestHost host)
        {
            // Empty filters and the GetItems option return every revision together with the
            // lifecycle state changes.
            var result = host.Vault.SearchItems("", "", "", "", "", "", "", 0, new TEDMS_GetOptionSet { TEDMS_GetOption.eedmsGetOption_GetItems }, new TEDMS_VaultFlagSet(), null, null);
            var revisions = Enumerable.Range(0, result.GetItemRevisions().GetCount()).Select(i => (IULB_ItemRevision)result.GetItemRevisions().Get(i)).ToList();
            var changes = Enumerable.Range(0, result.GetLifeCycleStateChanges().GetCount()).Select(i => (IULB_LifeCycleStateChange)result.GetLifeCycleStateChanges().Get(i));
            // Pairs each revision with its item GUID and groups the state changes by revision
            // GUID, the two shapes Import takes.
            return (revisions.Select(r => new KeyValuePair<string, IULB_ItemRevision>(r.GetItemGUID(), r)).ToList(), changes.ToLookup(c => c.GetItemRevisionGUID()));
        }

        [Fact]
        public void ItemRowShowsItsLatestRevisionWithNoteAndStateColour()
        {
            var host = new TestHost();
            // The state is given the colour text "0000FF", which the row shows as "#FF0000".
            var obsolete = host.LifeCycle.AddState("Obsolete", "0000FF");
            var other = host.Vault.AddItem("CMP-0002", host.Resistors, TestHost.ComponentContentType, host.LifeCycle);
            // A revision of another item in the same search must not be picked for this row.
            host.Vault.AddRevision(other, "1");
            var latest = host.Vault.AddRevision(host.Resistor, "2", comment: "second");
            // Makes revision "1" older than revision "2", so creation date decides the latest.
            host.ResistorRevision.CreatedDate = latest.CreatedDate - 1;
            // The state change's note "replaced" becomes the row's Note.
            host.Vault.ChangeState(latest, obsolete, "replaced");
            // The later revision comes first in the caller's list; the row sorts by creation date.
            host.Vault.Revisions.Reverse();
            var (revisions, changes) = Search(host);

            var row = new ItemWrapper();
            // No state provider is passed, so the state comes from the changes and the lifecycle.
            row.Import(host.Vault, host.Resistor, revisions, changes, null);

            Assert.Equal(new[] { host.Resistor.GUID, "CMP-0001", "2", "second", "replaced", "Obsolete", "#FF0000" },
                new[] { row.GUID, row.HRID, row.RevisionID, row.Comment, row.Note, row.State, row.StateHtmlColor });
            Assert.Same(latest, row.GetRevision());
        }

        [Fact]
        public void RevisionRowKeysOnItsItemAndTakesTheStateFromTheProviderFirst()
        {
            var host = new TestHost();
            IULB_Item item = host.Resistor;
            var (_, changes) = Search(host);
            var row = new RevisionWrapper(item);

            // The provider's state is used first, and there is no state change for this revision,
            // so Note is empty.
            row.Import(host.Vault, item, host.ResistorRevision, changes, guid => host.Released);
            Assert.Equal(new[] { host.ResistorRevision.GUID, host.Resistor.GUID, "Released", "" }, new[] { row.PrimaryKey, row.ForeignKey, row.State, row.Note });

            host.ResistorRevision.LifeCycleStateGUID = "NO-SUCH-STATE";
            row.Import(host.Vault, item, host.ResistorRevision, changes, guid => null);
            // With an unknown state GUID and a provider that returns null, the row shows "Unknown"
            // and no colour.
            Assert.Equal(new[] { "Unknown", null }, new[] { row.State, row.StateHtmlColor });
        }

        [Fact]
        public void RevisionsForAnItemAreFilteredAndSortedByCreationDate()
        {
            var host = new TestHost();
            var second = host.Vault.AddRevision(host.Resistor, "2");
            // The later-added revision is made older, so sorting must put it first.
            second.CreatedDate = host.ResistorRevision.CreatedDate - 1;
            var list = new List<KeyValuePair<string, IULB_ItemRevision>>
            {
                new KeyValuePair<string, IULB_ItemRevision>(host.Resistor.GUID, host.ResistorRevision),
                new KeyValuePair<string, IULB_ItemRevision>("OTHER", new Revision()),
                new KeyValuePair<string, IULB_ItemRevision>(host.Resistor.GUID, second),
            };

            var sorted = BaseItemWrapper.GetRevisionsForItem(host.Resistor.GUID, list);
            // The lookup overload must give the same pairs in the same order as the list overload.
            var byLookup = BaseItemWrapper.GetRevisionsForItem(host.Resistor.GUID, list.ToLookup(p => p.Key, p => p.Value));

            Assert.Equal(new IULB_ItemRevision[] { second, host.ResistorRevision }, sorted.Select(p => p.Value));
            Assert.Equal(sorted, byLookup);
        }
    }
}
