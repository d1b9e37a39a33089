/*
 * Fills DevExpress TreeList controls from vault query results: a folder hierarchy, a list of items
 * with their revisions, and a BOM of revision nodes. It also has two helpers that format dates as
 * local time. Folder nodes share a static image cache that holds registered virtual-folder bitmaps
 * first and then one icon per folder type GUID. RefreshImagesInTree rebuilds the tree's image list
 * in that same order, so FillNode can compute an index by offsetting type icons past the virtual
 * images. Each kind of fill takes its own lock, and folder fills run on the tree's UI thread
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DXP;
using VaultExplorer.Common.Entities;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Managers
{
    public static class TreeDataManager
    {
        /// <summary>
        /// Separate locks serialize calls of the same kind while letting folder, item and BOM fills
        /// overlap.
        /// </summary>
        private static readonly object LockerFolders = new object();
        private static readonly object LockerFoldersItems = new object();
        private static readonly object LockerBom = new object();
        /// <summary>
        /// Folder-type icons in load order. Each wrapper's Index equals its position here, because
        /// entries are only ever appended.
        /// </summary>
        private static readonly List<ImageWrapper> ImagesTree = new List<ImageWrapper>();
        /// <summary>
        /// Bitmaps from RegisterVirtualFolderImage. They take the first slots of the tree image
        /// list, ahead of the type icons.
        /// </summary>
        private static readonly List<System.Drawing.Bitmap> virtualFolderImages = new List<System.Drawing.Bitmap>();

        public static IEDMS_Vault CurrentVault { get; set; }

        /// <summary>
        ///     Folders_AppendNodes
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="folders">The folder.</param>
        /// <param name="vault">The vault.</param>
        /// <param name="appendRootNode">if set to <c>true</c> [append root node].</param>
        public static void FoldersAppendNodes(TreeList treeList, IULB_FoldersResult folders, IEDMS_Vault vault, bool appendRootNode = false)
        {
            lock (LockerFolders)
            {
                // Invoke needs a window handle, so a tree without one is left untouched.
                if (!treeList.IsHandleCreated)
                {
                    // probably async context though where is no UI, 
                    // preventing to creation of exception
                    return;
                }
                // Invoke blocks until the delegate has run on the UI thread, so the lock stays
                // held for the whole fill.
                treeList.Invoke(new MethodInvoker(() =>
                {
                    treeList.BeginSort();
                    treeList.BeginUpdate();

                    try
                    {
                        TreeListNode rootNode = null;
                        if (appendRootNode)
                        {
                            rootNode = AppendRootNode(treeList);
                        }

                        // Returning here still runs the finally block, so the update and sort
                        // brackets close. If appendRootNode is true, the Top node has already been
                        // created.
                        if (folders == null)
                        {
                            return;
                        }

                        // Every type in the whole hierarchy is gathered first, so icons load and
                        // the image list is built once, before any node is filled.
                        var foldersTypes = GetAllFolderTypes(folders);
                        RefreshImagesInTree(treeList, vault, foldersTypes);

                        var listFolders = IULB_FoldersResultHelper.GetFolders(folders);
                        for (int k = 0; k < listFolders.GetCount(); k++)
                        {
                            var item = listFolders.Get(k) as IULB_Folder;
                            // Top-level folders go under the Top node when one exists, otherwise
                            // at the tree root.
                            Folders_AppendRecursive(treeList, rootNode, item);
                        }

                    }
                    finally
                    {
                        treeList.EndUpdate();
                        treeList.EndSort();
                    }
                }));
            }
        }

        private static List<string> GetAllFolderTypes(IULB_FoldersResult foldersResult)
        {
            List<string> folderTypes = new List<string>();
            var listFolders = IULB_FoldersResultHelper.GetFolders(foldersResult);
            for (int index = 0; index < listFolders.GetCount(); index++)
            {
                FindFolderTypesRecursive(listFolders.Get(index) as IULB_Folder, folderTypes);
            }
            return folderTypes;
        }

        private static void FindFolderTypesRecursive(IULB_Folder folder, List<string> folderTypes)
        {
            if (!folderTypes.Contains(folder.GetFolderTypeGUID()))
            {
                folderTypes.Add(folder.GetFolderTypeGUID());
            }
            for (int index = 0; index < folder.GetSubFolderCount(); index++)
            {
                FindFolderTypesRecursive(IULB_FolderHelper.GetSubFolder(folder, index), folderTypes);
            }
        }

        public static TreeListNode AppendRootNode(TreeList treeList)
        {
            TreeListNode rootNode = null;
            try
            {
                // Case one: an empty tree gets a new Top node.
                if (!treeList.Nodes.Any())
                {
                    rootNode = treeList.AppendNode("Top", null);
                }
                else
                {
                    // check whether a root node with the name "Top" already exists
                    rootNode = treeList.Nodes.FirstOrDefault(i => (i.Tag as string) == "Top");
                    // Case two: an existing node tagged "Top" is returned as it is, without being
                    // refilled.
                    if (rootNode != null)
                    {
                        return rootNode;
                    }
                    // Case three: a new Top node is appended and every other top-level node is
                    // moved under it. The ToList snapshot keeps the loop valid while MoveNode
                    // changes Nodes.
                    rootNode = treeList.AppendNode("Top", null);
                    foreach (TreeListNode node in treeList.Nodes.ToList())
                    {
                        if (node != rootNode)
                        {
                            treeList.MoveNode(node, rootNode, true);
                        }
                    }
                }
                // Setting the Tag to "Top" is what lets the case-two lookup find this node on a
                // later call.
                FillNode(rootNode, "", "Top", "Top");
            }
            catch(Exception)
            {
                
            }
            // If an exception occurred, it was swallowed, and this may be null or a node that was
            // never filled.
            return rootNode;
        }


        public static void RefreshImagesInTree(TreeList treeList, IEDMS_Vault vault, List<string> folderTypes = null)
        {
            LoadMissingImagesForTypes(folderTypes);

            // The collection is rebuilt from both caches on every call, virtual images first,
            // which matches the offset FillNode adds.
            ImageCollection ic = new ImageCollection();
            virtualFolderImages.ForEach(w => ic.Images.Add(w));
            ImagesTree.ForEach(w => ic.Images.Add(w.Image));

            ic.ApplyDpiScaling(treeList);
            treeList.SelectImageList = ic;
        }

        /// <summary>
        /// Returns the bitmap's slot in the image list, for example 0 for the first registration.
        /// The bitmap shows in a tree only after the next RefreshImagesInTree.
        /// </summary>
        public static int RegisterVirtualFolderImage(System.Drawing.Bitmap image)
        {
            virtualFolderImages.Add(image);
            return virtualFolderImages.Count - 1;
        }

        private static void LoadMissingImagesForTypes(List<string> folderTypes)
        {
            if (folderTypes == null)
            {
                return;
            }

            // Only uncached GUIDs are fetched. ToList materializes the filter before the loop
            // appends to ImagesTree.
            foreach (var folderTypeId in folderTypes.Where(w => !ImagesTree.Any(t => t.FolderTypeGuid == w)).ToList())
            {
                var image = Icons.GetSmallFolderIcon(folderTypeId);
                // A type with no icon isn't cached, so it is tried again on later calls, and its
                // nodes use the fallback icon meanwhile.
                if (image == null)
                {
                    continue;
                }

                // Both branches yield Count, so with three icons already cached the new one gets
                // Index 3, which is its position after Add.
                int index = ImagesTree.Count == 0 ? 0 : ImagesTree.Count;
                ImageWrapper iw = new ImageWrapper
                                  {
                                      FolderTypeGuid = folderTypeId,
                                      Image = image,
                                      Index = index
                                  };
                ImagesTree.Add(iw);
            }
        }

        private static TreeListNode Folders_AppendRecursive(TreeList treeList, TreeListNode parentNode,
         IULB_Folder parentItem)
        {
            TreeListNode node = Folders_AppendNode(treeList, parentNode, parentItem);

            // The parent's node is appended before recursing into its subfolders, so each child
            // can attach to it; this gives depth-first order.
            var children = new List<IULB_Folder>(parentItem.GetSubFolderCount());
            for (int i = 0; i < parentItem.GetSubFolderCount(); i++)
            {
                children.Add(IULB_FolderHelper.GetSubFolder(parentItem, i));
            }

            foreach (var c in children)
            {
                Folders_AppendRecursive(treeList, node, c);
            }
            return node;
        }

        public static TreeListNode Folders_AppendNode(TreeList treeList, TreeListNode parentNode, IULB_Folder item)
        {
            TreeListNode node = null;
            // The delegate assigns node, and Invoke returns only after the delegate has run. When
            // called from FoldersAppendNodes, the code is already on the UI thread, where Invoke
            // runs the delegate directly.
            treeList.Invoke(new MethodInvoker(() =>
            {
                node = treeList.AppendNode(item, parentNode);
                // if the rootNode is not the first in the list, we have no images loaded, hence this will do it
                if (!ImagesTree.Any())
                {
                    RefreshImagesInTree(treeList, CurrentVault, new List<string> { item.GetFolderTypeGUID() });
                }
                Folders_FillNode(item, node);
            }));

            return node;
        }

        public static void Folders_FillNode(IULB_Folder item, TreeListNode node)
        {
            FillNode(node, item.GetFolderTypeGUID(), item.GetHRID(), item);
        }

        private static void FillNode(TreeListNode node, string folderTypeId, string name, object tag)
        {
            // Builds the image list on demand when nothing is cached yet, loading only this node's
            // type.
            if (!ImagesTree.Any())
            {
                RefreshImagesInTree(node.TreeList, CurrentVault, new List<string> { folderTypeId });
            }
            var imageExists = ImagesTree.FirstOrDefault(t => t.FolderTypeGuid == folderTypeId);
            // if no image of the wanted type exists, use the default image; with no images loaded the node keeps its current image
            if (ImagesTree.Any())
            {
                // Type icons sit after the virtual images. Example: two virtual images and this
                // type's icon at Index 1 give ImageIndex 3. A type with no cached icon takes the
                // last cached icon instead.
                node.ImageIndex = virtualFolderImages.Count + (imageExists != null ? imageExists.Index : ImagesTree.Last().Index);
                node.SelectImageIndex = node.ImageIndex;
            }
            node.SetValue("colName", name);
            node.Tag = tag;
        }

        public static void AppendNodes(TreeList treeList, IULB_ItemsResult items, IEDMS_Vault vault)
        {
            lock (LockerFoldersItems)
            {
                // Lifecycle changes are collected once, so each revision can look up its note by
                // revision GUID.
                List<IULB_LifeCycleStateChange> lifeCycleItems = new List<IULB_LifeCycleStateChange>();
                for (int lifecycleChangeNum = 0; lifecycleChangeNum < IULB_ItemsResultHelper.GetLifeCycleStateChanges(items).GetCount(); lifecycleChangeNum++)
                {
                    lifeCycleItems.Add(IULB_ItemsResultHelper.GetLifeCycleStateChanges(items).Get(lifecycleChangeNum) as IULB_LifeCycleStateChange);
                }

                treeList.BeginUpdate();
                // An exception anywhere in the loop is swallowed and ends the loop, so items after
                // the failing one are not added. EndUpdate still runs.
                try
                {
                    treeList.ClearNodes();
                    var itemsCollection = IULB_ItemsResultHelper.GetItems(items);
                    for (int i = 0, l = itemsCollection.GetCount(); i < l; i++)
                    {
                        var item = itemsCollection.Get(i) as IULB_Item;
                        // Each item scans the whole revision list, so the cost grows with items
                        // times revisions.
                        var revisions = GetRevisions(IULB_ItemsResultHelper.GetItemRevisions(items), item);

                        AppendFolderItemNode(treeList, item, revisions, lifeCycleItems, vault);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    treeList.EndUpdate();
                }

            }
        }

        private static void AppendFolderItemNode(TreeList treeList, IULB_Item item,
          List<IULB_ItemRevision> revisions, List<IULB_LifeCycleStateChange> lifeCycleItems, IEDMS_Vault vault)
        {
            // The top-level node shows the revision with the largest RevisionId; an item with no
            // revisions makes Last throw. Every revision, including that one, is then added as a
            // child.
            var lastRevision = revisions.OrderBy(i => i.GetRevisionId()).Last();
            var parentNode = AppendRevision(treeList, null, item, lastRevision, lifeCycleItems, vault);

            foreach (var itemRevision in revisions)
            {
                AppendRevision(treeList, parentNode, item, itemRevision, lifeCycleItems, vault);
            }
        }

        private static TreeListNode AppendRevision(TreeList treeList, TreeListNode parentNode, IULB_Item item,
          IULB_ItemRevision revision, List<IULB_LifeCycleStateChange> lifeCycleItems, IEDMS_Vault vault)
        {
            var child = treeList.AppendNode(item, parentNode);
            child.SetValue("Item", revision.GetHRID());
            child.SetValue("Revision", revision.GetRevisionId());
            child.SetValue("Description", revision.GetDescription());
            child.SetValue("Comment", revision.GetComment());
            child.SetValue("Id", revision.GetGUID());
            // Only the first lifecycle change for this revision supplies the Note. With none, the
            // Note is empty.
            var lifeCycle = lifeCycleItems.FirstOrDefault(i => i.GetItemRevisionGUID() == revision.GetGUID());
            var note = string.Empty;
            if (lifeCycle != null)
            {
                note = lifeCycle.GetNote();
            }

            child.SetValue("Note", note);

            // A null lookup result shows as "Unknown".
            var state = IEDMS_VaultHelper.LifeCycleStateByGUID(vault, revision.GetLifeCycleStateGUID());
            if (state != null)
            {
                child.SetValue("State", state.GetHRID());
            }
            else
            {
                child.SetValue("State", "Unknown");
            }

            child.Tag = new DataItemWrapper() { Item = item, Revision = revision };
            return child;
        }

        private static List<IULB_ItemRevision> GetRevisions(IInterfaceList listRevisions, IULB_Item item)
        {
            List<IULB_ItemRevision> revisions = new List<IULB_ItemRevision>();
            for (int k = 0; k < listRevisions.GetCount(); k++)
            {
                var foundRevision = listRevisions.Get(k) as IULB_ItemRevision;
                if (foundRevision.GetItemGUID().Equals(item.GetGUID()))
                {
                    revisions.Add(foundRevision);
                }
            }
            return revisions;
        }

        public static void AppendBOM(TreeList treeList, IULB_ItemRevisionNodesResult nodesResult)
        {
            lock (LockerBom)
            {
                treeList.BeginUpdate();
                try
                {
                    // Each call replaces the tree's contents with one flat top-level node per
                    // revision node.
                    treeList.Nodes.Clear();

                    IInterfaceList items = IULB_ItemRevisionNodesResultHelper.GetItemRevisionNodes(nodesResult);

                    for (int k = 0; k < items.GetCount(); k++)
                    {
                        var item = items.Get(k) as IULB_ItemRevisionNode;

                        var parentNode = treeList.AppendNode(item, null);
                        parentNode.Tag = item;

                        string designators = string.Empty;
                        for (int j = 0; j < item.GetItemRevisionLinkCount(); j++)
                        {
                            IULB_ItemRevisionLink revLink = IULB_ItemRevisionNodeHelper.GetItemRevisionLink(item, j);
                            // Designator HRIDs are joined with commas: links R1 and R2 give "R1,
                            // R2", and Quantity is 2.
                            if (designators != string.Empty)
                            {
                                designators += ", ";
                            }
                            designators += revLink.GetHRID();

                        }

                        parentNode.SetValue("Designators", designators);
                        parentNode.SetValue("VaultGUID", item.GetItemRevisionVaultGUID());
                        parentNode.SetValue("Quantity", item.GetItemRevisionLinkCount());

                        var itemRevision = IULB_ItemRevisionNodeHelper.GetItemRevision(item);
                        // Without a revision, ID and Revision show "[Unknown]", and RevisionGUID,
                        // Comment and Description stay unset.
                        if (itemRevision != null)
                        {
                            parentNode.SetValue("RevisionGUID", itemRevision.GetGUID());
                            parentNode.SetValue("ID", itemRevision.GetHRID());

                            parentNode.SetValue("Comment", itemRevision.GetComment());
                            parentNode.SetValue("Description", itemRevision.GetDescription());
                            parentNode.SetValue("Revision", itemRevision.GetRevisionId());
                        }
                        else
                        {
                            parentNode.SetValue("ID", "[Unknown]");
                            parentNode.SetValue("Revision", "[Unknown]");
                        }
                    }
                }
                catch (Exception)
                {
                    // Unlike AppendNodes, failures here reach the caller, after the finally
                    // block's EndUpdate has run.
                    throw;
                }
                finally
                {
                    treeList.EndUpdate();
                }
            }
        }

        public static string StringDateToString(string strDate, string format = "yyyy-MM-dd HH:mm")
        {
            if (string.IsNullOrEmpty(strDate))
            {
                return string.Empty;
            }
            //Parse to Date after Format is 2016-03-26 13:37:00
            var date = System.DateTime.Parse(strDate, System.Globalization.CultureInfo.InvariantCulture);
            // Convert and Show local Time
            date = date.ToLocalTime();
            // The string was parsed with the invariant culture, so the accepted format doesn't
            // depend on the user's locale. Text that can't be parsed throws FormatException, and a
            // value parsed without zone information is treated as UTC by ToLocalTime.
            return date.ToString(format);
        }

        public static string DoubleToStringDate(double date, string format = "yyyy-MM-dd HH:mm")
        {
            // The double is an OLE Automation date, counted in days from 1899-12-30, so 0.5 is
            // noon that day. The result has an unspecified kind, so ToLocalTime treats it as UTC.
            var localDate = System.DateTime.FromOADate(date);
            localDate = localDate.ToLocalTime();
            return localDate.ToString(format);
        }

        /// <summary>
        /// Links a folder type GUID to its icon and to the icon's position in ImagesTree.
        /// </summary>
        private class ImageWrapper
        {
            public string FolderTypeGuid { get; set; }
            public System.Drawing.Image Image { get; set; }
            public int Index { get; set; }
        }
    }
}
