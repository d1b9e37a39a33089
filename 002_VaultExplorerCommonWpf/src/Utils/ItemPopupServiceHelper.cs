using System.Collections.Generic;
using DXP;

namespace VaultExplorer.Common.Wpf.Utils
{
    /// <summary>
    /// Provides helpers for a popup-type window that needs access to selected items
    /// </summary>
    public static class ItemPopupServiceHelper
    {
        /// <summary>
        /// Call this method at once before opening a window.
        /// </summary>
        /// <param name="selectedItems">Selected items in a list</param>
        public static void SetSelectedItems(IInterfaceList selectedItems)
        {
            // Duplicates are detected by GUID, so the first occurrence of each item wins and the
            // selection order is kept.
            HashSet<string> guids = [];
            List<IULB_Item> items = [];

            // The list is read through its own count and indexer, so an empty list leaves an empty
            // selection rather than null.
            for (int i = 0; i < selectedItems.GetCount(); i++)
            {
                // Every entry must be an IULB_Item or the cast throws.
                IULB_Item item = (IULB_Item)selectedItems.Get(i);

                string guid = item.GetGUID();

                if (!guids.Contains(guid))
                {
                    items.Add(item);

                    guids.Add(guid);
                }
            }

            // The whole selection is replaced at once; any earlier selection is discarded.
            SelectedItems = items;
        }
        /// <summary>
        /// Same GUID de-duplication as SetSelectedItems, but applied to revisions.
        /// </summary>
        public static void SetSelectedRevisions(IInterfaceList selectedRevisions)
        {
            HashSet<string> guids = [];
            List<IULB_ItemRevision> revisions = [];

            for (int i = 0; i < selectedRevisions.GetCount(); i++)
            {
                IULB_ItemRevision revision = (IULB_ItemRevision)selectedRevisions.Get(i);

                string guid = revision.GetGUID();

                if (!guids.Contains(guid))
                {
                    revisions.Add(revision);

                    guids.Add(guid);
                }
            }

            SelectedRevisions = revisions;
        }

        /// <summary>
        /// Item selection to apply to the currently open window.
        /// </summary>
        public static List<IULB_Item> SelectedItems { get; private set; } = default!;

        /// <summary>
        /// Revision selection to apply to the currently open window.
        /// </summary>
        public static List<IULB_ItemRevision> SelectedRevisions { get; set; } = default!;
    }
}
