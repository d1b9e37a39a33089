using DXP;
using System;
using System.Linq;
using System.Collections.Generic;
using VaultExplorer.Common.Utils.Extensions;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// <see cref="IULB_Item"/> wrapper
    /// </summary>
    public class ItemWrapper : BaseItemWrapper
    {
        /// <summary>
        /// With a null item only the defaults remain; Import fills the identity later.
        /// </summary>
        public ItemWrapper(IULB_Item item = null)
        {
            if (item != null)
            {
                Item = item;
                GUID = item.GetGUID();
                HRID = item.GetHRID();
                ContentTypeGUID = item.GetContentTypeGUID();
            }
        }

        /// <summary>
        /// Method calls for selecting routine in explore tab
        /// </summary>
        /// <param name="vault"></param>
        /// <param name="item">Item to process</param>
        /// <param name="revisionList">List of all lifecycle state revisions</param>
        /// <param name="lifeCycleStateChanges">List of all lifecycle state changes</param>
        /// <param name="stateProvider">Life Cycle state provider <transition id, destination state></param>
        public void Import(
            IEDMS_Vault vault,
            IULB_Item item,
            IList<KeyValuePair<string, IULB_ItemRevision>> revisionList,
            IList<KeyValuePair<string, IULB_LifeCycleStateChange>> lifeCycleStateChanges,
            Func<string, IULB_LifeCycleState> stateProvider)
        {
            // Here the state changes are passed through unfiltered, unlike the lookup overload
            // below.
            var effective_revision = GetEffectiveRevision(item.GetGUID(), revisionList);
            ImportCore(vault, item, effective_revision, lifeCycleStateChanges, stateProvider);
        }

        /// <summary>
        /// Method calls for search and lifecycle (not mixed) routine in explore tab
        /// </summary>
        /// <param name="vault"></param>
        /// <param name="item">Item to process</param>
        /// <param name="revisionList">List of all lifecycle state revisions</param>
        /// <param name="lifeCycleStateChanges">Prepared state changes by revision</param>
        /// <param name="stateProvider">Life Cycle state provider <transition id, destination state></param>
        public void Import(
            IEDMS_Vault vault,
            IULB_Item item,
            IList<KeyValuePair<string, IULB_ItemRevision>> revisionList,
            ILookup<string, IULB_LifeCycleStateChange> lifeCycleStateChanges,
            Func<string, IULB_LifeCycleState> stateProvider)
        {
            var revision = this.GetEffectiveRevision(item.GetGUID(), revisionList);
            // Only the state changes keyed by the effective revision's GUID are passed on.
            var state_changes = this.GetStateChangesListFor(revision.GetGUID(), lifeCycleStateChanges);
            this.ImportCore(vault, item, revision, state_changes, stateProvider);
        }

        private void ImportCore(
            IEDMS_Vault vault,
            IULB_Item item,
            IULB_ItemRevision effectiveRevision,
            IList<KeyValuePair<string, IULB_LifeCycleStateChange>> lifeCycleStateChanges,
            Func<string, IULB_LifeCycleState> stateProvider)
        {
            // Identity is set first, because the parameter and state import and the key update
            // that follow work from this item.
            Item = item;
            GUID = item.GetGUID();
            HRID = item.GetHRID();

            ImportBaseParameters(lifeCycleStateChanges, effectiveRevision);

            ImportState(vault, stateProvider);

            UpdateKeys();
        }

        /// <summary>
        /// The list is expected to be ordered so that the last entry for an item is its effective
        /// revision. When every key already matches the item GUID, the list is used as is;
        /// otherwise it is first filtered to this item. Last() throws if no revision for the item
        /// exists, including when the list is empty.
        /// </summary>
        private IULB_ItemRevision GetEffectiveRevision(string itemGuid, IList<KeyValuePair<string, IULB_ItemRevision>> revisionList)
        {
            return (revisionList.All(ir => string.Equals(ir.Key, itemGuid, StringComparison.OrdinalIgnoreCase))
                ? (IEnumerable<KeyValuePair<string, IULB_ItemRevision>>)revisionList : GetRevisionsForItem(itemGuid, revisionList)).Last().Value;
        }
    }
}
