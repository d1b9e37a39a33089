/*
 * Base for tree nodes that wrap vault records, holding identity, a cache location and child nodes,
 * with open, download, image and counting operations over that tree. Open and Download both ask
 * the vault file cache for a revision's folder and find this node's file as Location/HRID under
 * that folder's parent. Open copies the whole folder holding that file to a temporary directory
 * and opens the copy through the client by DocKind, falling back to starting a process. Download
 * copies this node and its descendants to a destination, sharing one rewrite confirmator across
 * the whole recursion.
 */
namespace VaultExplorer.Common.Classes
{
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Linq;
    using Altium.Controls.Wpf;
    using DXP;
    using Entities;
    using Interfaces;
    using Managers;
    using Utils;

    [ComVisible(false)]
    public abstract class EdmRecordWrapper : NotifyPropertyChangedBase, IImagePathProvider
    {
        #region Private fields

        /// <summary>
        /// One instance shared by all wrappers supplies the numbers for the temporary copy folder
        /// names.
        /// </summary>
        private static Random random = new Random();

        #endregion

        #region Constructor

        /// <summary>
        /// HRID and GUID are read once here; later changes to the record are not reflected.
        /// </summary>
        public EdmRecordWrapper(IEDM_Record dataRecord)
        {
            EdmRecord = dataRecord;
            HRID = EdmRecord.GetHRID();
            GUID = EdmRecord.GetGUID();
        }

        /// <summary>
        /// Leaves EdmRecord, HRID and GUID unset; derived classes fill the protected setters
        /// themselves.
        /// </summary>
        protected EdmRecordWrapper()
        {
        }

        #endregion

        #region IImagePathProvider members

        public abstract bool IsDirectory { get; }

        #endregion

        #region Public properties

        public string HRID { get; protected set; }
        public string Caption { get; protected set; }
        public string GUID { get; protected set; }
        public string Location { get; set; }
        public ObservableCollection<EdmRecordWrapper> Children { get; } = new ObservableCollection<EdmRecordWrapper>();
        public string ImagePath { get; set; }
        public string DocKind { get; protected set; }
        public List<TemplateItemRevision> ChildTemplates { get; } = new List<TemplateItemRevision>();
        protected IEDM_Record EdmRecord { get; private set; }
        /// <summary>
        /// Counts every descendant of type T at any depth, not this node itself.
        /// </summary>
        public int CalculateChildrenByType<T>() where T : EdmRecordWrapper
        {
            return CalculateChildrenCountByTypeCore<T>(this);
        }

        #endregion

        #region Public members

        /// <summary>
        /// A null image list leaves all image paths unchanged.
        /// </summary>
        public void UpdateImages(IEnumerable<KeyValuePair<string, string>> images)
        {
            if (images != null)
            {
                UpdateImagesCore(images);
            }
        }

        /// <summary>
        /// Does nothing when the cache returns no folder or when this node's file is not found
        /// there.
        /// </summary>
        public void Open(IEDMS_Vault vault, IULB_ItemRevision revision, TULB_ReleasedFileType fileType)
        {
            var revisionCacheRootFolder = GetItemRevisionCachedFilesPath(vault, revision, fileType);
            if (string.IsNullOrWhiteSpace(revisionCacheRootFolder))
            {
                return;
            }

            string revisionCachedFilePath;
            if (!string.IsNullOrEmpty(revisionCacheRootFolder) && GetCachedFilePath(revisionCacheRootFolder, out revisionCachedFilePath))
            {
                var copiedCachedFileFolder = CopyVaultCachedFolder(vault, revision, fileType, revisionCachedFilePath);
                OpenEdmRecord(copiedCachedFileFolder, revision);
            }
        }

        /// <summary>
        /// Asks the cache again for the revision folder and returns null when that fails or no file
        /// is given; otherwise returns the path of the temporary copy.
        /// </summary>
        private string CopyVaultCachedFolder(IEDMS_Vault vault, IULB_ItemRevision revision, TULB_ReleasedFileType fileType, string file)
        {
            var vaultCache = EDP.Utils.GetEDMS_VaultFileCache();
            var cachedFolder = vaultCache.GetItemRevisionCachedFilesPath(vault, revision, fileType);
            if (!cachedFolder.GetSuccess() || string.IsNullOrWhiteSpace(file))
            {
                return null;
            }

            return CopyDirectoryToCache(file);
        }

        /// <summary>
        /// Copies the whole directory containing path, subfolders included, into a temp folder
        /// named Pro plus a four-digit number from 1 to 9998; for example 42 gives Pro0042. An
        /// existing folder with that name is deleted first. Paths are mapped by replacing the
        /// parent directory text with the temp root.
        /// </summary>
        private string CopyDirectoryToCache(string path)
        {
            var parentDirectory = Path.GetDirectoryName(path);
            if (parentDirectory == null)
            {
                throw new ArgumentException("Failed to determine directory name for path '" + path + "'.");
            }

            var tempCopyRoot = Path.Combine(Path.GetTempPath(), $"Pro{random.Next(1, 9999):D4}");
            if (Directory.Exists(tempCopyRoot))
            {
                Directory.Delete(tempCopyRoot, true);
            }

            Directory.CreateDirectory(tempCopyRoot);

            // Directories are created before files so that every File.Copy target folder already
            // exists.
            var dirs = Directory.GetDirectories(parentDirectory, "*", SearchOption.AllDirectories);
            foreach (var dir in dirs)
            {
                Directory.CreateDirectory(dir.Replace(parentDirectory, tempCopyRoot));
            }

            string copiedPath = null;
            var files = Directory.GetFiles(parentDirectory, "*.*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                var destFile = file.Replace(parentDirectory, tempCopyRoot);
                File.Copy(file, destFile, true);
                if (file == path)
                {
                    copiedPath = destFile;
                }
            }
            
            // Falls back to the mapped path when no copied file matched path exactly.
            return copiedPath ?? path.Replace(parentDirectory, tempCopyRoot);
        }

        /// <summary>
        /// Returns the number of files copied, or 0 when the cache has no folder for the revision.
        /// </summary>
        public int Download(string location, IEDMS_Vault vault, IULB_ItemRevision revision, TULB_ReleasedFileType fileType)
        {
            var revisionCacheRootFolder = GetItemRevisionCachedFilesPath(vault, revision, fileType);
            if (!string.IsNullOrEmpty(revisionCacheRootFolder))
            {
                return DownloadCore(revisionCacheRootFolder, location);
            }

            return 0;
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Implemented per node type; returning false stops DownloadCore from counting this node or
        /// descending into its children.
        /// </summary>
        protected abstract bool CopyItem(string sourcePath, string destinationPath, RewriteConfirmationManager confirmator);

        /// <summary>
        /// Counts each copied non-directory node once and adds its children's counts. Children go
        /// to destinationPath/HRID, so a folder node's contents land in a subfolder named after it.
        /// A missing destination shows an error and returns 0.
        /// </summary>
        protected int DownloadCore(string revisionCacheRootFolder, string destinationPath, RewriteConfirmationManager confirmator = null)
        {
            var result = 0;

            if (!FileHelper.DirectoryExists(destinationPath))
            {
                EDMS.ShowError("Location doesn't exist " + destinationPath, "");
                return result;
            }

            if (confirmator == null)
            {
                // The first call creates the confirmator and passes it down, so answers remembered
                // for folders apply to every nested item; directory roots get the recursive
                // variant.
                confirmator = IsDirectory ? new RecursiveRewriteConfirmationManager() : new RewriteConfirmationManager();
            }

            string cachedFilePath;
            if (GetCachedFilePath(revisionCacheRootFolder, out cachedFilePath) && CopyItem(cachedFilePath, destinationPath, confirmator))
            {
                if (!IsDirectory)
                {
                    ++result;
                }

                foreach (var child in Children)
                {
                    result += child.DownloadCore(revisionCacheRootFolder, Path.Combine(destinationPath, HRID), confirmator);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves Location and HRID under the parent of the cache root; for example root
        /// C:\c\rev\x, Location lib and HRID R1 give C:\c\rev\lib\R1. Any exception, such as from a
        /// null Location, is logged and yields false.
        /// </summary>
        protected bool GetCachedFilePath(string cacheRootFolder, out string cachedFilePath)
        {
            cachedFilePath = string.Empty;

            try
            {
                cachedFilePath = Path.Combine(Path.GetDirectoryName(cacheRootFolder), Location, HRID);
                return FileHelper.FileSystemObjectExists(cachedFilePath);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return false;
            }
        }

        /// <summary>
        /// Returns the cached folder path only when the cache reports success; a missing cache or
        /// any exception gives null.
        /// </summary>
        protected string GetItemRevisionCachedFilesPath(IEDMS_Vault vault, IULB_ItemRevision revision, TULB_ReleasedFileType fileType)
        {
            try
            {
                var cache = EDP.Utils.GetEDMS_VaultFileCache();
                var result = cache?.GetItemRevisionCachedFilesPath(vault, revision, fileType);
                return result != null && result.GetSuccess() ? result.GetFilePath() : null;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return null;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Needs a client and a DocKind, otherwise nothing happens. A document opened by the client
        /// is made read-only and given the revision HRID before it is shown. Otherwise the file is
        /// started as a process if it exists, and if it does not, an error is shown.
        /// </summary>
        private void OpenEdmRecord(string revisionCachedFilePath, IULB_ItemRevision revision)
        {
            if (GlobalVars.Client != null && !string.IsNullOrWhiteSpace(DocKind))
            {
                var serverDocument = IClientHelper.OpenDocument(GlobalVars.Client, DocKind, revisionCachedFilePath);
                if (serverDocument != null)
                {
                    TryToSetReadOnlyDocument(serverDocument as IReadonlySupportDocument);
                    TryToSetHRID(serverDocument as IVaultPropertiesSupportDocument, revision?.GetHRID());
                    GlobalVars.Client.ShowDocument(serverDocument);
                    return;
                }

                // try opening cached file
                revisionCachedFilePath = FileHelper.GetPathToOpen(revisionCachedFilePath);
                if (FileHelper.FileSystemObjectExists(revisionCachedFilePath))
                {
                    ProcessHelper.SafeStartProcess(revisionCachedFilePath)?.Dispose();
                    return;
                }

                EDMS.ShowError("Could not open file. Try to download this file and open.", "Open file");
            }
        }

        /// <summary>
        /// Failures are logged and ignored so the document is still shown.
        /// </summary>
        private void TryToSetReadOnlyDocument(IReadonlySupportDocument readOnlyDoc)
        {
            if (readOnlyDoc != null)
            {
                try
                {
                    readOnlyDoc.SetReadOnly(true);
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            }
        }

        /// <summary>
        /// Skipped when either argument is null; failures are logged and ignored.
        /// </summary>
        private void TryToSetHRID(IVaultPropertiesSupportDocument vaultPropertiesDoc, string hrid)
        {
            if (vaultPropertiesDoc != null && hrid != null)
            {
                try
                {
                    vaultPropertiesDoc.SetHRID(hrid);
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            }
        }

        /// <summary>
        /// Takes the first image whose key equals DocKind; a default pair has a null key, which
        /// marks no match. Children are updated recursively either way.
        /// </summary>
        private void UpdateImagesCore(IEnumerable<KeyValuePair<string, string>> images)
        {
            var keyValuePair = images.FirstOrDefault(x => x.Key == DocKind);
            if (keyValuePair.Key != null)
            {
                ImagePath = keyValuePair.Value;
            }
            else
            {
                Logger.Debug(" There is no image for docKind " + DocKind);
            }

            foreach (var child in Children)
            {
                child.UpdateImagesCore(images);
            }
        }

        private int CalculateChildrenCountByTypeCore<T>(EdmRecordWrapper record) where T : EdmRecordWrapper
        {
            int count = 0;
            foreach (var child in record.Children)
            {
                if (child is T)
                {
                    ++count;
                }

                count += CalculateChildrenCountByTypeCore<T>(child);
            }

            return count;
        }

        #endregion
    }
}
