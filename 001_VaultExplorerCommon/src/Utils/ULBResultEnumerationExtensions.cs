/*
 * Lets SDK result objects, which expose a count and an index getter, be walked with foreach or
 * LINQ. Most extensions yield the entries of their result's collection that have the expected
 * interface and skip the rest. The nodes variant instead yields the non-null children of the first
 * node. Being iterators, they touch the result only when enumerated, each enumeration reads it
 * again, and a null result gives an empty sequence.
 */
using DXP;
using System.Collections.Generic;

namespace VaultExplorer.Common.Utils
{
    public static class ULBResultEnumerationExtensions
    {
        public static IEnumerable<IULB_Item> AsEnumerable(this IULB_ItemsResult itemsResult)
        {
            if (itemsResult == null)
            {
                yield break;
            }

            var allItems = itemsResult.GetItems();
            // The count is read once when enumeration starts, and the loop visits only indexes
            // below that count.
            var itemsCount = allItems.GetCount();
            for (var i = 0; i < itemsCount; i++)
            {
                // A null entry or an entry of another type fails the pattern match and is skipped,
                // so fewer items can be yielded than GetCount reports.
                if (allItems.Get(i) is IULB_Item item)
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<IULB_ItemRevision> AsEnumerableRevisions(this IULB_ItemsResult itemsResult)
        {
            if (itemsResult == null)
            {
                yield break;
            }

            // Reads the revisions collection of the same items result, not the items that
            // AsEnumerable yields.
            var allItemRevisions = itemsResult.GetItemRevisions();
            var itemRevisionsCount = allItemRevisions.GetCount();
            for (var i = 0; i < itemRevisionsCount; i++)
            {
                if (allItemRevisions.Get(i) is IULB_ItemRevision itemRevision)
                {
                    yield return itemRevision;
                }
            }
        }

        public static IEnumerable<IULB_DataFolder> AsEnumerable(this IULB_DataFoldersResult foldersResult)
        {
            if (foldersResult == null)
            {
                yield break;
            }

            var allFolders = foldersResult.GetDataFolders();
            var itemsCount = allFolders.GetCount();
            for (var i = 0; i < itemsCount; i++)
            {
                if (allFolders.Get(i) is IULB_DataFolder item)
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<IULB_ItemRevisionLink> AsEnumerable(this IULB_ItemRevisionLinksResult revisionLinksResult)
        {
            if (revisionLinksResult == null)
            {
                yield break;
            }

            var revisionLinks = revisionLinksResult.GetItemRevisionLinks();
            var itemsCount = revisionLinks.GetCount();
            for (var i = 0; i < itemsCount; i++)
            {
                if (revisionLinks.Get(i) is IULB_ItemRevisionLink item)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Yields only the direct children of the first top node: any further top-level nodes and
        /// any deeper levels are not visited.
        /// </summary>
        public static IEnumerable<IULB_ItemRevisionNode> AsEnumerable(this IULB_ItemRevisionNodesResult nodesResult)
        {
            if (nodesResult == null)
            {
                yield break;
            }

            var allNodes = nodesResult.GetItemRevisionNodes();
            // A null nodes collection, or a first entry that is not an IULB_ItemRevisionNode, ends
            // the sequence empty.
            if (!(allNodes?.First() is IULB_ItemRevisionNode topNode))
            {
                yield break;
            }

            var nodesCount = topNode.GetNodeCount();
            for (var i = 0; i < nodesCount; i++)
            {
                var item = topNode.GetNode(i);
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<IULB_ItemLink> AsEnumerable(this IULB_ItemLinksResult itemLinksResult)
        {
            if (itemLinksResult == null)
            {
                yield break;
            }

            var itemLinks = itemLinksResult.GetItemLinks();
            var itemsCount = itemLinks.GetCount();
            for (var i = 0; i < itemsCount; i++)
            {
                if (itemLinks.Get(i) is IULB_ItemLink item)
                {
                    yield return item;
                }
            }
        }
    }
}
