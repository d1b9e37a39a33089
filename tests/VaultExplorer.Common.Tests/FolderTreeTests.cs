/*
 * Covers how folders and BOM rows reach a TreeList. TreeDataManager.FoldersAppendNodes builds
 * nodes from the vault's folders under a "Top" root and gives each node an image from a shared
 * collection. Virtual-folder images come first in that collection, then one image per folder type.
 * VaultFolderWrapper keeps a Location path that Update rewrites through its children. AppendBOM
 * turns each revision node of a plug-in result into one row.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Classes.FolderHelpers;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class FolderTreeTests
    {
        /// <summary>
        /// Folder type passed to AddFolder. Its icon must differ from the generic folder's.
        /// </summary>
        private const string ComponentLibraryType = "89B6B381-D64E-456E-BF2A-E08CBB186A84";

        /// <summary>A BOM as a plug-in hands it over: one node per revision, without links or children.</summary>
        private sealed class Bom : BasicResult, IULB_ItemRevisionNodesResult
        {
            public InterfaceList Nodes { get; } = new InterfaceList();
            public IInterfaceList GetItemRevisionNodes() => Nodes;
        }

        /// <summary>
        /// Revision node with no links and no children. Only GetItemRevision returns data.
        /// </summary>
        private sealed class BomNode : IULB_ItemRevisionNode
        {
            public IULB_ItemRevision Revision;
            public int GetItemRevisionLinkCount() => 0;
            public IULB_ItemRevisionLink GetItemRevisionLink(int argIndex) => null;
            public string GetItemRevisionVaultGUID() => "";
            public IULB_ItemRevision GetItemRevision() => Revision;
            public int GetNodeCount() => 0;
            public IULB_ItemRevisionNode GetNode(int argIndex) => null;
        }

        [Fact]
        public void FillsTreeListWithFoldersUnderTopAndTheirTypeIcons()
        {
            var host = new TestHost();
            var library = host.Vault.AddFolder("Library", host.Resistors, ComponentLibraryType);
            var virtualImage = new Bitmap(16, 16);
            // The returned index is this image's position in the tree's image collection. The test
            // checks it against the collection later.
            int virtualIndex = TreeDataManager.RegisterVirtualFolderImage(virtualImage);
            using (var tree = new TreeList())
            {
                tree.CreateControl();
                var folders = host.Vault.GetAllFolders(new TEDMS_VaultFlagSet(), null, null);

                // With appendRootNode true a single "Top" node is added, and the vault's
                // first-level folders hang under it.
                TreeDataManager.FoldersAppendNodes(tree, folders, host.Vault, appendRootNode: true);

                var top = Assert.Single(tree.Nodes);
                Assert.Equal("Top", top.GetValue("colName"));
                var components = Assert.Single(top.Nodes);
                var resistors = Assert.Single(components.Nodes);
                var libraryNode = Assert.Single(resistors.Nodes);
                Assert.Equal(new object[] { "Components", "Resistors", "Library" }, new[] { components, resistors, libraryNode }.Select(n => n.GetValue("colName")));
                // Each node's Tag holds the folder object itself, not a copy or a wrapper.
                Assert.Same(library, libraryNode.Tag);
                // Virtual-folder images come first, then one image per folder type.
                var images = Assert.IsType<ImageCollection>(tree.SelectImageList).Images;
                Assert.Same(virtualImage, images[virtualIndex]);
                Assert.Same(Icons.GetSmallFolderIcon(ComponentLibraryType), images[libraryNode.ImageIndex]);
                // The Components folder has an empty type, so it takes the generic folder icon.
                Assert.Same(Icons.GetSmallFolderIcon(""), images[components.ImageIndex]);
                Assert.NotEqual(components.ImageIndex, libraryNode.ImageIndex);
            }
        }

        [Fact]
        public void RenamingAFolderRewritesLocationThroughItsSubtree()
        {
            var host = new TestHost();
            var sub = host.Vault.AddFolder("Smd", host.Resistors);
            // Locations are set by hand here, and Update rewrites them from there.
            var parent = new VaultFolderWrapper(host.Resistors) { Location = Path.Combine("Components", "Resistors") };
            var child = new VaultFolderWrapper(sub) { Location = Path.Combine(parent.Location, "Smd"), ParentNode = parent };
            parent.Children.Add(child);

            host.Resistors.HRID = "Res";
            // Update takes the renamed folder's HRID. It replaces the last segment of the parent's
            // Location ("Components\Resistors" becomes "Components\Res") and rebuilds each child's
            // Location on top of it.
            parent.Update(host.Resistors);

            Assert.Equal(Path.Combine("Components", "Res"), parent.Location);
            Assert.Equal(Path.Combine("Components", "Res", "Smd"), child.Location);
            Assert.Equal(host.Resistors.GUID, child.ParentGuid);
            Assert.Equal("Res", parent.GetValue("Hrid"));
            // An unknown property name returns a text message instead of throwing.
            Assert.Equal("Unknown property: Name", parent.GetValue("Name"));
            // The GUID is lowercased first, so the comparison ignores case.
            Assert.True(host.Resistors.GUID.ToLowerInvariant().GuidSameAsIn(parent));
            Assert.True(host.Resistors.GUID.ParentGuidSameAsIn(child));
            // A null wrapper gives false rather than an exception.
            Assert.False(host.Resistors.GUID.GuidSameAsIn(null));
        }

        [Fact]
        public void VirtualFoldersTakeTheirFixedOrder()
        {
            var host = new TestHost();
            // The folder's GUID "ApprovalRequest" marks it as virtual, and it takes the fixed
            // position 2.
            var approvals = new VaultFolderWrapper(host.Vault.AddFolder("Approvals", guid: "ApprovalRequest"));
            var plain = new VaultFolderWrapper(host.Components);

            Assert.Equal(new object[] { true, 2 }, new[] { approvals.GetValue("IsVirtual"), approvals.GetValue("VirtualOrder") });
            // A normal folder reports false and -1 for the virtual order.
            Assert.Equal(new object[] { false, -1 }, new[] { plain.GetValue("IsVirtual"), plain.GetValue("VirtualOrder") });
        }

        [Fact]
        public void BomRowsShowTheRevisionHridAsIdAndTheRevisionIdAsRevision()
        {
            var host = new TestHost();
            var bom = new Bom();
            bom.Nodes.Add(new BomNode { Revision = host.ResistorRevision });
            using (var tree = new TreeList())
            {
                TreeDataManager.AppendBOM(tree, bom);

                var row = Assert.Single(tree.Nodes);
                // The ID column shows the revision's HRID "CMP-0001-1", and the Revision column
                // shows its revision id "1".
                Assert.Equal(new object[] { "CMP-0001-1", "1" }, new[] { row.GetValue("ID"), row.GetValue("Revision") });
            }
        }
    }
}
