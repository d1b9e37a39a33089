/*
 * Base view-model for one item revision row. ImportBaseParameters copies description, comment,
 * content type, revision ID, note and document kind from a revision, and ImportState then resolves
 * the lifecycle state into a state name and colour. ImportState reads the Revision that
 * ImportBaseParameters stores, so the two must run in that order. HRID must be set before the
 * import, because DocKind is derived from it. Static helpers gather an item's revisions from a
 * list or a lookup keyed by item GUID and sort them by creation date.
 */
using Altium.Controls.Wpf;
using DXP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using VaultExplorer.Common.Entities.SDK.Proxy;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Utils;
using WinFormsColor = System.Drawing.Color;

namespace VaultExplorer.Common.Classes
{
    public abstract class BaseItemWrapper : NotifyPropertyChangedBase, IContentTypeGUIDProvider
    {
        private string state = default;
        private string comment = default;
        private string description = default;
        private string note = default;
        private string hrid = default;
        private string guid = default;
        private string revisionID = default;
        private string docKind;

        #region IULB_Item, IULB_ItemRevision, IULB_LifeCycleState, IULB_ItemIteration

        protected IULB_ItemRevision Revision { get; set; }

        protected IULB_Item Item { get; set; }

        protected IULB_LifeCycleState LifeCycleState { get; set; }

        #endregion

        #region primary and foreign keys

        /// <summary>
        /// Defaults to GUID. The setter is empty, so assigning has no effect unless a subclass
        /// overrides the property.
        /// </summary>
        public virtual string PrimaryKey
        {
            get => GUID;
            protected internal set { }
        }

        /// <summary>
        /// Empty unless overridden; the setter likewise discards its value.
        /// </summary>
        public virtual string ForeignKey
        {
            get => string.Empty;
            protected set { }
        }

        #endregion

        #region brushes

        public string StateHtmlColor { get; set; }

        #endregion

        #region UI Visible properties

        public string State
        {
            get => state;
            set => Set(ref state, value);
        }

        public string Comment
        {
            get => comment;
            set => Set(ref comment, value);
        }

        public string Description
        {
            get => description;
            set => Set(ref description, value);
        }

        public string Note
        {
            get => note;
            set => Set(ref note, value);
        }

        public string HRID
        {
            get => hrid;
            set => Set(ref hrid, value);
        }

        public string GUID
        {
            get => guid;
            set => Set(ref guid, value);
        }

        public string RevisionID
        {
            get => revisionID;
            protected set => Set(ref revisionID, value);
        }

        public string DocKind
        {
            get => docKind;
            set => Set(ref docKind, value);
        }

        public string ContentTypeGUID { get; protected set; }
        #endregion
        
        public static IList<KeyValuePair<string, IULB_ItemRevision>> GetRevisionsForItem(string itemGuid, IList<KeyValuePair<string, IULB_ItemRevision>> revisionsList)
        {
            // Keeps only pairs whose key equals itemGuid, then sorts them oldest first with null
            // revisions at the front. List.Sort is not stable, so pairs with equal dates may come
            // out in any order.
            List<KeyValuePair<string, IULB_ItemRevision>> list = revisionsList.Where(x => x.Key == itemGuid).ToList();
            list.Sort(RevisionComparisson);
            return list;
        }

        public static IList<KeyValuePair<string, IULB_ItemRevision>> GetRevisionsForItem(string itemGuid, ILookup<string, IULB_ItemRevision> revisionsList)
        {
            // A lookup returns an empty sequence for an unknown key, so an unknown item yields an
            // empty list rather than an error.
            List<KeyValuePair<string, IULB_ItemRevision>> list = revisionsList[itemGuid]
                .Select(r => new KeyValuePair<string, IULB_ItemRevision>(itemGuid, r))
                .ToList();
            list.Sort(RevisionComparisson);
            return list;
        }


        public BaseItemWrapper()
        {
        }

        /// <summary>
        /// Gets revision IULB_ItemRevision
        /// </summary>
        /// <returns>Returns revision as IULB_ItemRevision</returns>
        public IULB_ItemRevision GetRevision()
        {
            return Revision;
        }

        /// <summary>
        /// Gets item as IULB_Item
        /// </summary>
        public IULB_Item GetItem()
        {
            return Item;
        }

        public virtual void UpdateKeys()
        {
        }
        protected static string AddPrefix(string key, string prefix)
        {
            // Null is returned unchanged, and the case-insensitive check prevents double
            // prefixing: with prefix "R-", "abc" becomes "R-abc" while "r-abc" is kept as it is.
            if ((key == null || key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
            {
                return key;
            }
            return prefix + key;
        }

        protected string GetColumnNoteByRevisionGUID(string guid, IList<KeyValuePair<string, IULB_LifeCycleStateChange>> lifeCycleStateChanges)
        {
            // Only the first matching change is used. With no match, FirstOrDefault yields a
            // default pair whose Value is null, so the method returns an empty string.
            return lifeCycleStateChanges.FirstOrDefault(x => x.Key == guid).Value?.GetNote() ?? string.Empty;
        }

        protected void ImportBaseParameters(IList<KeyValuePair<string, IULB_LifeCycleStateChange>> lifeCycleStateChanges, IULB_ItemRevision revision)
        {
            Revision = revision;

            // Initialize the column "Description"
            Description = revision.GetDescription();

            // Initialize the column "Comment"
            Comment = revision.GetComment();

            // Initialize the column "ContentTypeGUID":
            ContentTypeGUID = revision.GetContentTypeGUID();

            // Initialize the column "Note"
            Note = GetColumnNoteByRevisionGUID(revision.GetGUID(), lifeCycleStateChanges);

            RevisionID = revision.GetRevisionId();

            // Uses whatever HRID holds at this moment, so HRID has to be set before this method
            // runs.
            DocKind = GlobalVars.Client.GetDocumentKindFromDocumentPath(HRID);
        }

        protected void ImportState(IEDMS_Vault vault, Func<string, IULB_LifeCycleState> stateProvider)
        {
            // A supplied provider is tried first. If it is null or returns null, the state is
            // looked up in the vault by the revision's state GUID. Revision must already be set.
            LifeCycleState = stateProvider?.Invoke(Revision.GetLifeCycleStateGUID()) ??
                             IEDMS_VaultHelper.LifeCycleStateByGUID(vault, Revision.GetLifeCycleStateGUID());

            if (LifeCycleState != null)
            {
                State = LifeCycleState.GetHRID();
                StateHtmlColor = PaintHelper.GetRevisionStateTrueHtmlColor(LifeCycleState.GetTextColor());
            }
            else
            {
                // A state that cannot be resolved is shown as "Unknown" with no colour instead of
                // causing a failure.
                State = "Unknown";
                StateHtmlColor = null;
            }
        }

        public override string ToString()
        {
            return $"{GetType().Name}(Id:{guid}, HRID:{hrid}, PK:{PrimaryKey}, FK:{ForeignKey})";
        }

        protected IList<KeyValuePair<string, IULB_LifeCycleStateChange>> GetStateChangesListFor(
            string revisionGuid, ILookup<string, IULB_LifeCycleStateChange> lookup)
        {
            // Pairs each change with the revision GUID, which is the shape
            // GetColumnNoteByRevisionGUID expects; an unknown GUID gives an empty list.
            return lookup[revisionGuid].Select(
                    lcc =>
                        new KeyValuePair<string, IULB_LifeCycleStateChange>(revisionGuid,
                            lcc)).ToList();
        }
        private static int RevisionComparisson(KeyValuePair<string, IULB_ItemRevision> x,
                    KeyValuePair<string, IULB_ItemRevision> y)
        {
            if (x.Value == null && y.Value == null)
            {
                return 0;
            }

            if (x.Value == null)
            {
                return -1;
            }

            if (y.Value == null)
            {
                return 1;
            }

            // Creation dates arrive as OLE Automation date numbers, where a larger number is a
            // later time, so the comparison orders revisions oldest first.
            DateTime firstDateTime = DateTime.FromOADate(x.Value.GetCreatedDate());
            DateTime secondDateTime = DateTime.FromOADate(y.Value.GetCreatedDate());
            return firstDateTime.CompareTo(secondDateTime);
        }

        public void UpdateRevision(IULB_ItemRevision revision)
        {
            // Only the revision and its ID are replaced; description, comment, note and state keep
            // the values from the last import.
            Revision = revision;
            RevisionID = revision.GetRevisionId();
        }
    }
}
