/*
 * Covers the icon and content-type helpers. Folder icons are rendered at 16x16, cached per folder
 * type, and fall back to the generic folder. Content-type icons are null for unknown types. The
 * uncached calls render at the size asked for. ContentTypeHelper maps folder types to content
 * types and friendly names, and decides whether items can be added under the vault's licence.
 */
using System.Drawing;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class IconsTests
    {
        private const string ComponentLibraryType = "89B6B381-D64E-456E-BF2A-E08CBB186A84";
        /// <summary>
        /// Folder type whose add-item support depends on a licence.
        /// </summary>
        private const string ReuseBlocksType = "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5";

        [Fact]
        public void FolderIconsRenderFromSvgOnceAndFallBackToTheGenericFolder()
        {
            var icon = Icons.GetSmallFolderIcon(ComponentLibraryType);

            Assert.Equal(new Size(16, 16), icon.Size);
            // The second call returns the same instance, so the rendered icon is cached.
            Assert.Same(icon, Icons.GetSmallFolderIcon(ComponentLibraryType));
            var generic = Icons.GetSmallFolderIcon(null);
            Assert.NotSame(icon, generic);
            // An unknown type still gets an icon, the generic one, rather than null.
            Assert.NotNull(Icons.GetSmallFolderIcon("NO-SUCH-TYPE"));
            Assert.Equal(new Size(16, 16), Icons.GetContentTypeIcon16x16(TestHost.ComponentContentType).Size);
            // An unknown content type gives null instead of a fallback.
            Assert.Null(Icons.GetContentTypeIcon16x16("NO-SUCH-TYPE"));
            // A null type still renders an icon, at the 24x24 size requested.
            Assert.Equal(new Size(24, 24), Icons.GetContentTypeIconNotCached(null, new Size(24, 24)).Size);
            Assert.NotNull(Icons.GetNamedIconNotCached("Parameters", new Size(24, 24)));
        }

        [Fact]
        public void FolderTypesMapToContentTypesAndAddingItemsHonoursTheLicence()
        {
            var host = new TestHost();

            Assert.Equal(TestHost.ComponentContentType, ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(ComponentLibraryType));
            Assert.Equal("Component", ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(ComponentLibraryType));
            Assert.Equal("Component", ContentTypeHelper.GetFriendlyContentType(TestHost.ComponentContentType));
            // The folder type lookup is case sensitive, so a lowercased GUID gives an empty
            // string.
            Assert.Equal(string.Empty, ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(ComponentLibraryType.ToLowerInvariant()));
            Assert.True(ContentTypeHelper.IsAddItemSupported(host.Vault, ComponentLibraryType));
            // Reuse blocks need a licence, which the host refuses.
            Assert.False(ContentTypeHelper.IsAddItemSupported(host.Vault, ReuseBlocksType));
        }
    }
}
