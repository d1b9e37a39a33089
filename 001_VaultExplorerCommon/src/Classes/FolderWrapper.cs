/*
 * Wraps a vault data folder record as a directory entry and copies it to disk by creating a folder
 * named after its HRID under a target location. The constructor sets the document kind and image
 * from the record's HRID and GUID. CopyItem deletes whatever already sits at the destination only
 * after the confirmation manager approves it, then creates the folder.
 */
using System;
using System.IO;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// <see cref="IULB_DataFolder"/> wrapper
    /// </summary>
    public sealed class FolderWrapper : EdmRecordWrapper
    {
        public FolderWrapper(IULB_DataFolder dataFolder) : base(dataFolder)
        {
            Caption = string.Empty;
            DocKind = GlobalVars.Client.GetDocumentKindFromDocumentFileName(HRID, true);
            ImagePath = CommonImagesManager.GetFolderImagePathByGuid(GUID);
        }

        /// <summary>
        /// <inheritdoc cref="EdmRecordWrapper.IsDirectory"/>
        /// </summary>
        public sealed override bool IsDirectory => true;

        public IULB_DataFolder DataFolder => EdmRecord as IULB_DataFolder;

        protected override bool CopyItem(string cachedFilePath, string location, RewriteConfirmationManager confirmator)
        {
            DirectoryInfo location_di;
            var destination = Path.Combine(location, HRID);
            var res = true;

            try
            {
                var is_folder = FileHelper.DirectoryExists(destination);
                // This runs only when no directory exists there, so the path is treated as either
                // a folder or a file, never both.
                var is_file = !is_folder && FileHelper.FileExists(destination);
                if (is_folder && confirmator.IsRewriteConfirmed(destination, true))
                    res = FileHelper.DeleteDirectoryRecursive(destination);
                else if (is_file && confirmator.IsRewriteConfirmed(destination, false))
                    res = FileHelper.DeleteFile(destination);
            }
            catch (Exception x)
            {
                Logger.Debug(x, null);
                res = false;
            }

            // The short-circuit skips creation when deletion failed or threw. A declined rewrite
            // leaves res true, so creation is still attempted on the existing path. Both kinds of
            // failure show the same error message.
            if (!res || !(res = FileHelper.TryCreateDestinationFolder(destination, out location_di)))
                EDMS.ShowError($"Unable to create destination folder {destination}", "");

            return res;
        }
    }
}
