/*
 * Fills a wrapper from a vault item and one of its revisions. The ILookup overload selects that
 * revision's life-cycle changes by GUID, pairs each with the GUID and passes the list on. The list
 * overload copies the identity, imports base parameters and then state, and finally rebuilds
 * ForeignKey from the item's GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VaultExplorer.Common.Utils;

using DXP;

namespace VaultExplorer.Common.Classes
{
	public class RevisionWrapper : BaseItemWrapper
	{
		private string foreignKey;

		public RevisionWrapper(IULB_Item item = null)
		{
			if (item is not null)
				Item = item;
		}

		public override string ForeignKey
		{
			get { return foreignKey; }
			protected set { Set(ref foreignKey, value, "ForeignKey"); }
		}

		public void Import(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision, IList<KeyValuePair<string, IULB_LifeCycleStateChange>> lifeCycleStateChanges, Func<string, IULB_LifeCycleState> stateProvider)
		{
			Item = item;

			GUID = revision.GetGUID();
			HRID = revision.GetHRID();

			ImportBaseParameters(lifeCycleStateChanges, revision);
			ImportState(vault, stateProvider);

			UpdateKeys();
		}

		/// <summary>
		/// A revision with no entry in the lookup gives an empty list, since an ILookup returns an
		/// empty sequence for a missing key.
		/// </summary>
		public void Import(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision, ILookup<string, IULB_LifeCycleStateChange> lifeCycleStateChanges, Func<string, IULB_LifeCycleState> stateProvider)
		{
			var revisionGuid = revision.GetGUID();
			var LCC = lifeCycleStateChanges[revisionGuid].Select(lcc => new KeyValuePair<string, IULB_LifeCycleStateChange>(revisionGuid, lcc)).ToList();
			Import(vault, item, revision, LCC, stateProvider);
		}

		/// <summary>
		/// Assigns the field directly, so no ForeignKey change notification is raised here.
		/// </summary>
		public override void UpdateKeys()
		{
			foreignKey = Item.GetGUID();
		}
	}
}
