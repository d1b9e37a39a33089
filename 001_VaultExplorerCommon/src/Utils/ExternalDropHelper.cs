/*
 * Turns files dropped onto a vault folder into an upload command for an application module.
 * TryGetDragFiles filters the dropped paths by the folder's type: model folders reduce the drop to
 * one model file or one directory, and other folders keep the files whose extension the mapped
 * content type accepts. TryUploadFreeBinaryExternalFiles calls it, then builds a pipe-separated
 * key=value message with vault, folder, optional revision and content-type fields. It hands that
 * message to the DXP message router, choosing the folder-release or the binary-upload module. Four
 * static GUID-keyed tables, compared case-insensitively, supply the content type, accepted
 * extensions, document type and document extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

using DXP;
using Altium.Sdk.DxpAppServer;

namespace VaultExplorer.Common.Utils
{
    public static class ExternalDropHelper
    {
        /// <summary>
        /// Module IDs for the router. ReleaseFolder is used only when a 3D-model drop resolves to a
        /// directory; FreeBinaryUpload is used in every other case.
        /// </summary>
        private const string ReleaseFolder = "FolderReleaser:ReleaseFolder";
        private const string FreeBinaryUpload = "EDesignData:FreeBinaryUpload";
        /// <summary>
        /// Filter text sent as FileExt for every content type, whatever GUID is given.
        /// </summary>
        public const string FilterAnyFiles = "Any Files (*.*):*.*";

        #region Drag&Drop
        #region TryUploadFreeBinaryExternalFiles
        /// <summary>
        /// Returns false without sending anything when the folder or vault is null, when no usable
        /// paths were dropped, or when no content type can be found. True means the message was
        /// handed to the router, not that the upload succeeded.
        /// </summary>
        public static bool TryUploadFreeBinaryExternalFiles(
            IULB_Folder currentFolder,
            IEDMS_Vault vault,
            DragDropEffects effects,
            string[] sourcePaths,
            IULB_ItemRevision revision = null,
            bool synchronously = false)
        {
            if( currentFolder == null || vault == null )
            {
                return false;
            }

            var fullArrayFiles = new List<string>();
            // The out list replaces the empty list created above. On false, nothing is sent.
            if( !TryGetDragFiles( currentFolder, effects, sourcePaths, out fullArrayFiles ) )
            {
                return false;
            }

            // Message fields are separated by '|' and written as key=value. The capacity is only
            // an initial size.
            var sbMessage = new StringBuilder( 600 )
                .Append( "VaultGUID=" ).Append( vault.GetVaultGUID() ).Append( "|FolderGUID=" )
                .Append( currentFolder.GetGUID() ).Append( "|HRID=" ).Append( currentFolder.GetHRID() ).Append( "|SimpleUploadMode=" ).Append( "False" );

            string revisionContentTypeGUID = revision?.GetContentTypeGUID();
            // Item and revision GUIDs are added only when the revision's content type has a
            // document-extension entry and is not the revision-info type that the maps list as
            // AltiumBinaryFileDocument_RI.
            if( revision != null && IsSupportedRevisionContentTypeGUID( revisionContentTypeGUID ) )
            {
                sbMessage.Append( "|ItemGUID=" ).Append( revision.GetItemGUID() ).Append( "|RevisionGUID=" ).Append( revision.GetGUID() );
            }

            // With a revision, its content type is used even when the check above rejected it; the
            // message then carries a content type but no item or revision GUIDs. Without a
            // revision, the folder type picks the content type. Folder types absent from the map
            // give an empty string, and the method stops.
            string contentTypeGUID = revision != null ? revisionContentTypeGUID : GetSupportedContentTypeGUIDByFolderTypeGUID( currentFolder.GetFolderTypeGUID() );
            if( string.IsNullOrEmpty( contentTypeGUID ) )
            {
                return false;
            }

            string moduleID = FreeBinaryUpload;
            // Every content type other than the 3D model one sends each path as an indexed field.
            // Example: two files give "|cPath_0=a.SchDoc|cPath_1=b.SchDoc".
            if( !AreGuidsEqual( contentTypeGUID, "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628" ) )
            {
                for( int i = 0; i < fullArrayFiles.Count; i++ )
                {
                    sbMessage.AppendFormat( "|cPath_{0}={1}", i.ToString(), fullArrayFiles[ i ] );
                }
            }
            else
            {
                // The 3D model type sends only the first path. For model folders, TryGetDragFiles
                // has already reduced the drop to one model file or one directory.
                // File.GetAttributes throws if the path no longer exists on disk.
                string cpath = fullArrayFiles.First();
                FileAttributes fileAttributes = File.GetAttributes( cpath );
                bool asFolder = fileAttributes.HasFlag( FileAttributes.Directory );
                sbMessage.Append( "|cPath_0=" ).Append( cpath );
                moduleID = asFolder ? ReleaseFolder : FreeBinaryUpload;
            }

            // Content-type fields always come last, after all paths.
            string message = AppendContentTypeSpecificParameters( sbMessage, contentTypeGUID ).ToString();
            // When synchronously is true the message goes through SendCommandToModule, otherwise
            // through PostCommandToModule. Both take the message by reference.
            if( synchronously )
            {
                DXP.Utils.MessageRouterSendCommandToModule( moduleID, ref message, null );
            }
            else
            {
                DXP.Utils.MessageRouterPostCommandToModule( moduleID, ref message, null );
            }
            return true;
        }
        #endregion

        #region TryGetDragFiles
        /// <summary>
        /// Fills targetPaths and returns true only when at least one path survives. targetPaths
        /// stays null when the folder or paths are null, the Copy effect is missing, the array is
        /// empty, or the folder type has no content type.
        /// </summary>
        public static bool TryGetDragFiles(
            IULB_Folder currentFolder,
            DragDropEffects effects,
            string[] sourcePaths,
            out List<string> targetPaths )
        {
            targetPaths = null;
            if( currentFolder != null && sourcePaths != null && effects.HasFlag( DragDropEffects.Copy ) && sourcePaths.Any() )
            {
                string folderTypeGUID = currentFolder.GetFolderTypeGUID();
                // Model folders take their own path, and all others go through extension filtering
                // below. This comparison is exact and case-sensitive, unlike the map lookups.
                if( folderTypeGUID == "84554CF2-0163-42A3-8BDF-8DEB5A952913") //Standard_Models
                {
                    targetPaths = new List<string>();
                    List<string> folders = null;
                    foreach( string file in sourcePaths )
                    {
                        // Every dropped path is checked on disk, and a missing one makes
                        // File.GetAttributes throw. Files that are not 3D models are dropped
                        // without notice.
                        FileAttributes fileAttributes = File.GetAttributes( file );
                        if( fileAttributes.HasFlag( FileAttributes.Directory ) )
                        {
                            folders ??= new List<string>();
                            folders.Add( file );
                        }
                        else if( IsModel3D( file ) )
                        {
                            targetPaths.Add( file );
                        }
                    }

                    // Zero models: the first dropped directory, if any, becomes the single result.
                    // One model: it is kept as is. More than one: the list is replaced by the
                    // directory of the first model, even if the others lie elsewhere. Example:
                    // C:\m\a.step and C:\m\b.stp give [C:\m].
                    switch( targetPaths.Count )
                    {
                        case 0:
                            string folder = folders?.FirstOrDefault();
                            if( folder != null )
                            {
                                targetPaths.Add( folder );
                            }
                            return targetPaths.Any();
                        case 1:
                            return true;
                        default:
                            string path = Path.GetDirectoryName( targetPaths.First() );
                            targetPaths.Clear();
                            targetPaths.Add( path );
                            return true;
                    }
                }

                string contentTypeId = GetSupportedContentTypeGUIDByFolderTypeGUID( folderTypeGUID );
                if( string.IsNullOrEmpty( contentTypeId ) )
                {
                    return false;
                }

                // Directories and files alike are kept when their extension is accepted, and for
                // content types mapped to AnyFilesExtensions every path passes. Folder types
                // marked not supported map to content types absent from the extension map, so
                // nothing passes and the method returns false.
                targetPaths = new List<string>( sourcePaths.Where( file => IsFileExtensionAcceptedByContentType( Path.GetExtension( file ), contentTypeId ) ) );
            }
            return targetPaths != null && targetPaths.Any();
        }

        /// <summary>
        /// These are compared against a lower-cased extension, so entries must stay lower case. The
        /// array also serves as the accepted list for the 3D model content type.
        /// </summary>
        private static readonly string[] Model3DExtensions = new[] {".step", ".stp", ".x_t", ".x_b", ".sldprt" };
        /// <summary>
        /// A sentinel recognised by reference in IsFileExtensionAcceptedByContentType to mean any
        /// extension. The ".*" text itself is never matched against a file.
        /// </summary>
        private static readonly string[] AnyFilesExtensions = new[] {".*" };

        private static bool IsModel3D( string fileName )
        {
            // Path.GetExtension includes the dot; for example, "part.STEP" gives ".step" after
            // lowering.
            string extension = Path.GetExtension( fileName ).ToLower();
            return Model3DExtensions.Contains( extension );
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Appends the content-type fields. Unknown GUIDs give empty DocType and DocExt, and the
        /// boolean is written as True or False.
        /// </summary>
        private static StringBuilder AppendContentTypeSpecificParameters( StringBuilder text, string contentTypeGuid )
        {
            text.Append( "|ContentTypeGUID=" ).Append( contentTypeGuid )
                .Append( "|FileExt=" ).Append( GetFileExtByContentTypeGUID( contentTypeGuid ) )
                .Append( "|DocType=" ).Append( GetDocTypeByContentTypeGUID( contentTypeGuid ) )
                .Append( "|DocExt=" ).Append( GetDocExtByContentTypeGUID( contentTypeGuid ) )
                .Append( "|ReleaseSingleDocument=" ).Append( IsReleaseSingleDocument( contentTypeGuid ) );
            return text;
        }

        /// <summary>
        /// Accepted extensions per content type. Matching ignores case on both the GUID key and the
        /// extension.
        /// </summary>
        private static readonly Dictionary<string, string[]> contentTypeGuid2FileExtsMap
            = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
            {
                { "B953ABBB-897D-493B-96D2-85DABE1896C4", AnyFilesExtensions }, // AltiumBinaryFileDocument
                { "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", Model3DExtensions }, // Altium3DModelDocument
                { "36B32E15-6A40-4361-A520-530F8F88E4D8", AnyFilesExtensions }, // AltiumBinaryFileDocument_RI
                { "0502BBD3-F70C-4433-9350-5399DA61301F", new[] { ".xls", ".xlsx", ".xlt", ".xltx" } }, // AltiumBinaryFileDocument
                { "CB55DA5A-E317-11DF-B822-12313F0024A2", new[] { ".SchDoc" } }, // SCH
                { "864DA83E-1A67-4025-B131-2693EB12AAC6", new[] { ".SchDot" } }, // SCH
                { "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE", new[] { ".OutJob" } }, // OUTPUTJOB
                { "CB8A2ED6-E317-11DF-B822-12313F0024A2", new[] { ".SimModel" } }, // SimModel
                { "BE8AD047-6E27-492B-A6D4-89F83F75E362", new[] { ".DwsDot" } }, // DraftsmanSheetTemplate
                { "AF3131C3-D4E7-446B-9AB4-E602454698AC", new[] { ".DwfDot" } }, // DraftsmanDocumentTemplate
                { "CF332978-0B52-4C68-96D3-C08953FA6EEE", new[] { ".stackup" } }, // AltiumLayerStackup
                { "FC1A77C8-015E-41BE-8C61-DDB93FE93299", AnyFilesExtensions }, // AltiumBinaryFileDocument
                { "CB6F2064-E317-11DF-B822-12313F0024A2", AnyFilesExtensions }, // AltiumBinaryFileDocument
                { "0D12F8DC-E60C-11DF-B822-12313F0024A2", AnyFilesExtensions }, // AltiumBinaryFileDocument
                { "0C520D2A-E60C-11DF-B822-12313F0024A2", AnyFilesExtensions }, // AltiumBinaryFileDocument
                { "CB22DA24-E317-11DF-B822-12313F0024A2", new[] { ".SchLib" } }, // SCHLIB
                { "CB09A478-E317-11DF-B822-12313F0024A2", new[] { ".PcbLib" } }, // PCBLIB
                { "33763347-FD5F-4FB1-9020-5DE59F2B6441", new[] { ".WirDot" } }, // SCH
                { "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A", new[] { ".LdrDot" } }, // SCH
                { "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79", new[] { ".DXPPrf" } } // Preferences
            };

        /// <summary>
        /// Content type to document type name. Its keys are the same as those of the extension
        /// maps.
        /// </summary>
        private static readonly Dictionary<string, string> contentTypeGuid2DocTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "B953ABBB-897D-493B-96D2-85DABE1896C4", "AltiumBinaryFileDocument" }, //definitionContentType-12616896_AltiumBinaryFile
                { "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", "Altium3DModelDocument" }, //definitionContentType-120387_3DModel
                { "36B32E15-6A40-4361-A520-530F8F88E4D8", "AltiumBinaryFileDocument" }, //orgDefinitionContentType-12616896_AltiumBinaryFile_RI
                { "0502BBD3-F70C-4433-9350-5399DA61301F", "AltiumBinaryFileDocument" }, //definitionContentType-120430_Excel
                { "CB55DA5A-E317-11DF-B822-12313F0024A2", "SCH" }, //definitionContentType-120336_ASchDoc
                { "864DA83E-1A67-4025-B131-2693EB12AAC6", "SCH" }, //definitionContentType-120337_ASchDot
                { "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE", "OUTPUTJOB" }, //definitionContentType-120300_AOutputJob
                { "CB8A2ED6-E317-11DF-B822-12313F0024A2", "SimModel" }, //definitionContentType-120340_ASimModel
                { "BE8AD047-6E27-492B-A6D4-89F83F75E362", "DraftsmanSheetTemplate" }, //definitionContentType-120334_ADwsDot
                { "AF3131C3-D4E7-446B-9AB4-E602454698AC", "DraftsmanDocumentTemplate" }, //definitionContentType-120331_ADwfDot
                { "CF332978-0B52-4C68-96D3-C08953FA6EEE", "AltiumLayerStackup" }, //definitionContentType-120338_AStackup
                { "FC1A77C8-015E-41BE-8C61-DDB93FE93299", "AltiumBinaryFileDocument" }, //definitionContentType-120400_AltiumWorkspace
                { "CB6F2064-E317-11DF-B822-12313F0024A2", "AltiumBinaryFileDocument" }, //definitionContentType-120344_APreferences
                { "0D12F8DC-E60C-11DF-B822-12313F0024A2", "AltiumBinaryFileDocument" }, //definitionContentType-120410_PDF
                { "0C520D2A-E60C-11DF-B822-12313F0024A2", "AltiumBinaryFileDocument" }, //definitionContentType-120420_TXT
                { "CB22DA24-E317-11DF-B822-12313F0024A2", "SCHLIB" }, //definitionContentType-120302_Schematic_Library
                { "CB09A478-E317-11DF-B822-12313F0024A2", "PCBLIB" }, //definitionContentType-120304_PCB_Library
                { "33763347-FD5F-4FB1-9020-5DE59F2B6441", "SCH" }, //definitionContentType-120341_AWirDot
                { "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A", "SCH" }, //definitionContentType-120342_ALdrDot
                { "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79", "Preferences" } //definitionContentType-120310_PREFERENCES
            };

        /// <summary>
        /// Content type to document extension. IsSupportedRevisionContentTypeGUID also uses its
        /// keys to decide which revision content types are supported.
        /// </summary>
        private static readonly Dictionary<string, string> contentTypeGuid2DocExtMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "B953ABBB-897D-493B-96D2-85DABE1896C4", ".AltiumBinaryFileDoc" }, //definitionContentType-12616896_AltiumBinaryFile
                { "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", ".Altium3DModelDoc" }, //definitionContentType-120387_3DModel
                { "36B32E15-6A40-4361-A520-530F8F88E4D8", ".AltiumBinaryFileDoc" }, //orgDefinitionContentType-12616896_AltiumBinaryFile_RI
                { "0502BBD3-F70C-4433-9350-5399DA61301F", ".AltiumBinaryFileDoc" }, //definitionContentType-120430_Excel
                { "CB55DA5A-E317-11DF-B822-12313F0024A2", ".SchDoc" }, //definitionContentType-120336_ASchDoc
                { "864DA83E-1A67-4025-B131-2693EB12AAC6", ".SchDot" }, //definitionContentType-120337_ASchDot
                { "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE", ".OutJob" }, //definitionContentType-120300_AOutputJob
                { "CB8A2ED6-E317-11DF-B822-12313F0024A2", ".SimModel" }, //definitionContentType-120340_ASimModel
                { "BE8AD047-6E27-492B-A6D4-89F83F75E362", ".DwsDot" }, //definitionContentType-120334_ADwsDot
                { "AF3131C3-D4E7-446B-9AB4-E602454698AC", ".DwfDot" }, //definitionContentType-120331_ADwfDot
                { "CF332978-0B52-4C68-96D3-C08953FA6EEE", ".stackup" }, //definitionContentType-120338_AStackup
                { "FC1A77C8-015E-41BE-8C61-DDB93FE93299", ".AltiumBinaryFileDoc" }, //definitionContentType-120400_AltiumWorkspace
                { "CB6F2064-E317-11DF-B822-12313F0024A2", ".AltiumBinaryFileDoc" }, //definitionContentType-120344_APreferences
                { "0D12F8DC-E60C-11DF-B822-12313F0024A2", ".AltiumBinaryFileDoc" }, //definitionContentType-120410_PDF
                { "0C520D2A-E60C-11DF-B822-12313F0024A2", ".AltiumBinaryFileDoc" }, //definitionContentType-120420_TXT
                { "CB22DA24-E317-11DF-B822-12313F0024A2", ".SchLib" }, //definitionContentType-120302_Schematic_Library
                { "CB09A478-E317-11DF-B822-12313F0024A2", ".PcbLib" }, //definitionContentType-120304_PCB_Library
                { "33763347-FD5F-4FB1-9020-5DE59F2B6441", ".WirDot" }, //definitionContentType-120341_AWirDot
                { "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A", ".LdrDot" }, //definitionContentType-120342_ALdrDot
                { "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79", ".DXPPrf" } //definitionContentType-120310_PREFERENCES
            };

        /// <summary>
        /// Folder type to content type. Entries marked not supported point to content types found
        /// in no other map, so they yield an empty DocType and DocExt and accept no files.
        /// </summary>
        private static readonly Dictionary<string, string> folderTypeGuid2ContentTypeGuidMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "28E8A24F-56A4-4384-93B1-BEC0FB2687AD", "B953ABBB-897D-493B-96D2-85DABE1896C4" }, //definitionContentType-12616896_AltiumBinaryFile "Standard_Design_Base"
                { "EF23E378-FE60-467B-B44C-59B0416A2059", "B953ABBB-897D-493B-96D2-85DABE1896C4" }, //definitionContentType-12616896_AltiumBinaryFile "Standard_Design_Library"
                { "84554CF2-0163-42A3-8BDF-8DEB5A952913", "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628" }, //definitionContentType-120387_3DModel "Standard_Models"
                { "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5", "E9AD78C4-DF30-4278-A945-7C2E422802EA" }, //definitionContentType-120345_ABOMDoc "Standard_Bom" //not supported
                { "E9895FFE-4383-4C2F-ABB3-48FAAFB9060F", "CC117CB3-AF0B-42E0-B518-02199C8E4578" }, //definitionContentType-FullFeaturedDrawingTemplate "Standard_Drawing_Templates" //not supported
                { "0414662A-77E5-4CF0-972C-28ED4B824AB7", "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2" }, //definitionContentType-120435_ASCHMemTable "Standard_DataSource_Tables" //not supported
                { "6882944C-14E2-4567-9632-CA496E0F46C6", "36B32E15-6A40-4361-A520-530F8F88E4D8" }, //orgDefinitionContentType-12616896_AltiumBinaryFile_RI "Standard_Revision_Info"
                { "F4AAB530-FDFE-4327-B7CD-2D8532F81E8D", "0502BBD3-F70C-4433-9350-5399DA61301F" }, //definitionContentType-120430_Excel "Standard_Document"
                { "14F7EA81-A709-46CE-A26B-750842B63CF0", "CB55DA5A-E317-11DF-B822-12313F0024A2" }, //definitionContentType-120336_ASchDoc "Design_Schdocfiles"
                { "53BD8448-E207-438A-9662-5EEB050EBDA9", "864DA83E-1A67-4025-B131-2693EB12AAC6" }, //definitionContentType-120337_ASchDot "Design_Schdotsfiles"
                { "2543D354-6DAF-4B5C-9FB9-4641B18D5AD9", "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE" }, //definitionContentType-120300_AOutputJob "Design_Outputjobsfiles"
                { "6F88FE8D-EA44-4A12-AA14-209931C6EBA9", "CB8A2ED6-E317-11DF-B822-12313F0024A2" }, //definitionContentType-120340_ASimModel "Design_Simmodelsfiles"
                { "AF814A4D-BFB7-4C2E-ABD5-479EF0A03DDC", "BE8AD047-6E27-492B-A6D4-89F83F75E362" }, //definitionContentType-120334_ADwsDot "Design_Drawingsheetsfiles"
                { "FE0B1914-B24C-48AD-B1E4-959F05D93254", "CF332978-0B52-4C68-96D3-C08953FA6EEE" }, //definitionContentType-120338_AStackup "Design_Stackupsfiles"
                { "F1BC5252-E4AD-481A-81D8-18F3169E9C4A", "FC1A77C8-015E-41BE-8C61-DDB93FE93299" }, //definitionContentType-120400_AltiumWorkspace "Design_Workspacesfiles"
                { "CA9FB298-E317-11DF-B822-12313F0024A2", "CB22DA24-E317-11DF-B822-12313F0024A2" }, //definitionContentType-120302_Schematic_Library "Libraries_Schlibfiles"
                { "CA868FAC-E317-11DF-B822-12313F0024A2", "CB09A478-E317-11DF-B822-12313F0024A2" }, //definitionContentType-120304_PCB_Library "Libraries_Pcblibfiles"
                { "1617A8B0-BFB2-47D8-883A-A0C88D038587", "33763347-FD5F-4FB1-9020-5DE59F2B6441" }, //definitionContentType-120341_AWirDot "Design_Wirdotsfiles"
                { "CAF47F35-65A6-4183-BDB8-9CA6E5B617FF", "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A" }, //definitionContentType-120342_ALdrDot "Design_Ldrdotsfiles"
                { "7617B559-57AF-408F-B3CD-C79971E45EFF", "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79" } //definitionContentType-120310_PREFERENCES "Design_Prefileses"
            };

        /// <summary>
        /// Ignores its argument, so every content type gets the same any-files filter.
        /// </summary>
        private static string GetFileExtByContentTypeGUID( string value )
        {
            return FilterAnyFiles;
        }

        public static bool IsFileExtensionAcceptedByContentType( string fileExt, string contentTypeId )
        {
            // A null or empty content type, or one missing from the map, accepts nothing. Example:
            // ".schdoc" is accepted for the SCH content type listing ".SchDoc" because the
            // comparison ignores case.
            return !string.IsNullOrEmpty( contentTypeId )
                && contentTypeGuid2FileExtsMap.TryGetValue( contentTypeId, out string[] fileExts )
                && ( fileExts == AnyFilesExtensions || fileExts.Contains( fileExt, StringComparer.OrdinalIgnoreCase ) );
        }

        public static string GetDocTypeByContentTypeGUID( string value )
        {
            return ConvertValue( value, contentTypeGuid2DocTypeMap );
        }

        public static string GetDocExtByContentTypeGUID( string value )
        {
            return ConvertValue( value, contentTypeGuid2DocExtMap );
        }

        private static bool IsSupportedRevisionContentTypeGUID( string value )
        {
            // The key check ignores case, but the exclusion of the revision-info type is an exact
            // string comparison.
            return !string.IsNullOrEmpty( value ) && contentTypeGuid2DocExtMap.ContainsKey( value ) && value != "36B32E15-6A40-4361-A520-530F8F88E4D8";
        }

        public static string GetSupportedContentTypeGUIDByFolderTypeGUID( string value )
        {
            return ConvertValue( value, folderTypeGuid2ContentTypeGuidMap );
        }

        /// <summary>
        /// True for every content type in the extension map whose accepted list is specific. False
        /// for each one mapped to AnyFilesExtensions and for unknown or empty GUIDs.
        /// </summary>
        private static bool IsReleaseSingleDocument( string contentTypeGuid )
        {
            return !string.IsNullOrEmpty( contentTypeGuid )
                && ( AreGuidsEqual( contentTypeGuid, "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628" ) //3DModel
                || AreGuidsEqual( contentTypeGuid, "0502BBD3-F70C-4433-9350-5399DA61301F" ) //Excel
                || AreGuidsEqual( contentTypeGuid, "CB55DA5A-E317-11DF-B822-12313F0024A2" ) //Sch
                || AreGuidsEqual( contentTypeGuid, "864DA83E-1A67-4025-B131-2693EB12AAC6" ) //Schdot
                || AreGuidsEqual( contentTypeGuid, "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE" ) //OutputJob
                || AreGuidsEqual( contentTypeGuid, "CB8A2ED6-E317-11DF-B822-12313F0024A2" ) //SimModel
                || AreGuidsEqual( contentTypeGuid, "BE8AD047-6E27-492B-A6D4-89F83F75E362" ) //Drawingsheets
                || AreGuidsEqual( contentTypeGuid, "AF3131C3-D4E7-446B-9AB4-E602454698AC" ) //Drawings templates
                || AreGuidsEqual( contentTypeGuid, "CF332978-0B52-4C68-96D3-C08953FA6EEE" ) //Stackup
                || AreGuidsEqual( contentTypeGuid, "CB22DA24-E317-11DF-B822-12313F0024A2" ) //Schlib
                || AreGuidsEqual( contentTypeGuid, "CB09A478-E317-11DF-B822-12313F0024A2" ) //Pcblib
                || AreGuidsEqual( contentTypeGuid, "33763347-FD5F-4FB1-9020-5DE59F2B6441" ) //Wirdot
                || AreGuidsEqual( contentTypeGuid, "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A" ) //Ldrdot
                || AreGuidsEqual( contentTypeGuid, "777CFFF9-196A-4223-8E9D-5ADC4DAEDD79" ) //Preferences
                );
        }
        #endregion
        #endregion

        #region Helper methods
        private static bool AreGuidsEqual( string guid1, string guid2 )
        {
            return string.Equals(guid1, guid2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Never returns null. An empty key or a missing entry gives string.Empty, which callers
        /// treat as unsupported.
        /// </summary>
        private static string ConvertValue( string key, Dictionary<string, string> dictionary )
        {
            if( string.IsNullOrEmpty( key ) || !dictionary.TryGetValue( key, out string value ) )
            {
                return string.Empty;
            }
            return value;
        }
        #endregion
    }
}
