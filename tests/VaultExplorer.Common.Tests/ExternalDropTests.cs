/*
 * Tests how ExternalDropHelper maps a folder type GUID to the content type that folder accepts.
 * From that content type it then maps to accepted file extensions, a document type and a document
 * extension.
 */
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>
    /// The rules TryUploadFreeBinaryExternalFiles builds its upload command from (its signature holds a WPF
    /// type, so the command itself is followed through the code, not run).
    /// </summary>
    public class ExternalDropTests
    {
        [Fact]
        public void A_folder_type_accepts_the_files_of_its_content_type_and_names_their_document_type()
        {
            // A folder type GUID written in lower case still finds its content type, which comes
            // back in upper case.
            var schLib = ExternalDropHelper.GetSupportedContentTypeGUIDByFolderTypeGUID("ca9fb298-e317-11df-b822-12313f0024a2");
            Assert.Equal("CB22DA24-E317-11DF-B822-12313F0024A2", schLib);
            // Extension checks ignore case, so .schlib matches this content type, while .PcbLib
            // belongs to a different one.
            Assert.True(ExternalDropHelper.IsFileExtensionAcceptedByContentType(".schlib", schLib));
            Assert.False(ExternalDropHelper.IsFileExtensionAcceptedByContentType(".PcbLib", schLib));
            Assert.Equal(("SCHLIB", ".SchLib"), (ExternalDropHelper.GetDocTypeByContentTypeGUID(schLib), ExternalDropHelper.GetDocExtByContentTypeGUID(schLib)));

            var binary = ExternalDropHelper.GetSupportedContentTypeGUIDByFolderTypeGUID("28E8A24F-56A4-4384-93B1-BEC0FB2687AD");
            Assert.True(ExternalDropHelper.IsFileExtensionAcceptedByContentType(".zip", binary));

            var bom = ExternalDropHelper.GetSupportedContentTypeGUIDByFolderTypeGUID("96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5");
            Assert.False(ExternalDropHelper.IsFileExtensionAcceptedByContentType(".BomDoc", bom));
            // An unknown folder type gives an empty string rather than null.
            Assert.Equal("", ExternalDropHelper.GetSupportedContentTypeGUIDByFolderTypeGUID("unknown"));
        }
    }
}
