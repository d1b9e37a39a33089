/*
 * Static helpers for Windows file-system work that mostly call Win32 through Kernel32 with the
 * "\\?\" long-path prefix, so paths longer than MaxPathLength can still be handled. GetPathToOpen
 * returns a path short enough to open. For a long file path it reuses or creates a hard link
 * inside a "Temp" subfolder of the vault file cache (GetFileHardLinks, CreateHardLink).
 * DeleteDirectoryRecursive first lists a tree through FindFirstFile/FindNextFile with WOW64
 * redirection turned off (GetFiles, EnumerateAllFilesRecursive). It then deletes files, then
 * folders from deepest to shallowest, then the root. Existence checks read GetFileAttributes and
 * treat any failure as "does not exist".
 */
namespace VaultExplorer.Common.Utils
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using VaultExplorer.Common.Managers;
    using VaultExplorer.Common.WindowsApi;

    #endregion

    /// <summary>
    /// The file helper class
    /// </summary>
    public static class FileHelper
    {
        #region Constants

        /// <summary>
        /// The max path length
        /// </summary>
        public const int MaxPathLength = 260;
        /// <summary>
        /// The short path max length
        /// </summary>
        public const int ShortPathMaxLength = 218;
        /// <summary>
        /// Specifies that a file does not exist with the requested name.
        ///</summary>
        internal const uint InvalidFileAttributes = unchecked((uint)-1);
        /// <summary>
        /// A file that has no other attributes set.
        /// </summary>
        internal const uint NormalFileAttributes = 0x00000080;
        /// <summary>
        /// The long file name prefix
        /// </summary>
        private const string LongFileNamePrefix = @"\\?\";
        /// <summary>
        /// The name of the temporary sub folder
        /// </summary>
        private const string TemporarySubFolderName = "Temp";
        /// <summary>
        /// The message for a path that is too long
        /// </summary>
        private const string PathTooLongMessage = "The specified path, file name, or both exceed the system-defined maximum length";
        /// <summary>
        /// The invalid file path chars names
        /// </summary>
        private static readonly string[] invalidFilePathChars = Path.GetInvalidFileNameChars().Concat(Path.GetInvalidPathChars()).Distinct().Select(c => c.ToString()).ToArray();
        #endregion

        /// <summary>
        /// Gets the invalid file path chars.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> object that holds invalid path chars.</returns>
        public static IEnumerable<string> GetInvalidFilePathChars()
        {
            // ToArray hands out a new array, so callers cannot change the shared static set.
            return invalidFilePathChars.ToArray();
        }

        /// <summary>
        /// The remove invalid chars from path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The source path without invalid chars.</returns>
        public static string RemoveInvalidCharsFromPath(string path)
        {
            ContractsHelper.RequiresNonEmptyArgument(path, nameof(path));
            // Each invalid character string is stripped in turn from one buffer. The set also
            // holds invalid file-name characters such as ':' and '\', so "C:\a\b<1>.txt" becomes
            // "Cab1.txt".
            return invalidFilePathChars.Aggregate(
                new StringBuilder(path),
                (buffer, chr) =>
                    {
                        buffer.Replace(chr, string.Empty);
                        return buffer;
                    }).ToString();
        }

        /// <summary>
        /// The create unique subfolder in location.
        /// </summary>
        /// <param name="path">The path to location.</param>
        /// <returns>Created folder info.</returns>
        public static DirectoryInfo CreateUniqueSubFolderInLocation(string path)
        {
            string pathForCreate;
            DirectoryInfo createdFolder = null;
            try
            {
                // loop creating folder to prevent simultaneously creating folders with same name
                do
                {
                    // The name is the current UTC file time in lowercase hex. The loop keeps
                    // drawing new values until it finds a name with no existing directory.
                    pathForCreate = string.Format("{0}\\{1:x}", path, GetUniqueNumber());
                }
                while (Directory.Exists(pathForCreate));

                createdFolder = Directory.CreateDirectory(pathForCreate);
            }
            catch (Exception exception)
            {
                // Any failure is only logged, and the result stays null, so callers must check for
                // null (CreateHardLink does).
                Logger.Debug(exception);
            }

            return createdFolder;
        }

        /// <summary>Gets path from which file can be opened.</summary>
        /// <param name="filePath">Source <see cref="filePath"/> object path.</param>
        /// <returns>Path from which file can be opened.</returns>
        public static string GetPathToOpen(string filePath)
        {
            // A directory is returned as given, whatever its length.
            if (DirectoryExists(filePath))
            {
                return filePath;
            }

            // A missing file, or a path whose attributes cannot be read, gives an empty string and
            // not an exception.
            if (!FileExists(filePath))
            {
                return string.Empty;
            }

            // Paths no longer than ShortPathMaxLength characters are opened directly; only longer
            // paths go through a hard link.
            if (filePath.Length <= ShortPathMaxLength)
            {
                return filePath;
            }

            // Hard links are placed under the cache's Temp subfolder. An empty result here means
            // no cache base path was available.
            string temporaryFolderPath = GetTemporaryFolder();
            if (!DirectoryExists(temporaryFolderPath))
            {
                return string.Empty;
            }

            // This reuses a link to the same file found under the temporary folder, so repeated
            // opens don't create a new folder each time. FirstOrDefault gives null when none
            // exists, and File.Exists(null) is false.
            string fileHardLinkPath = GetFileHardLinks(filePath, temporaryFolderPath).FirstOrDefault();
            if (File.Exists(fileHardLinkPath))
            {
                // someone earlier tried to create link and it created by another user
                return fileHardLinkPath;
            }

            // if there aren't any hard links, create new one
            return CreateHardLink(filePath, temporaryFolderPath);
        }

        /// <summary>
        /// Walks every name (hard link) of the file on its volume and keeps only those in a
        /// subfolder of destinationFolder whose full path fits ShortPathMaxLength. It returns an
        /// empty list when either input does not exist or the first lookup fails.
        /// </summary>
        public static IList<string> GetFileHardLinks(string filepath, string destinationFolder)
        {
            List<string> result = new List<string>();

            if (!DirectoryExists(destinationFolder) || !FileExists(filepath))
            {
                return result;
            }

            uint szVolumeName = int.MaxValue;
            StringBuilder volumeNameBuffer = new StringBuilder(MaxPathLength);

            // Get the volume container the drive is formatted to.
            Kernel32.GetVolumePathName(filepath, volumeNameBuffer, szVolumeName);
            // volumeName is the mount-point root, e.g. "C:\". The link names returned by the find
            // calls are relative to that root, so each is appended to it below.
            string volumeName = volumeNameBuffer.ToString();

            // Tell the OS to start enumerating the hard links for our path.
            var findStream = FindFirstHardLinkName(filepath, 0, ref szVolumeName, volumeNameBuffer);

            // Any failure of the first lookup, not only an absent link, ends here with an empty
            // list.
            if (findStream == Helper.InvalidHandleValue)
            {
                // No hard links on this volume.
                return result;
            }

            try
            {
                // The builder starts as the volume root and is reset to it after each name, so
                // every candidate is root plus one link name.
                StringBuilder fileFullPathBuilder = new StringBuilder(volumeName, MaxPathLength);
                do
                {
                    // Append the hard link path to the volume path.
                    // This will leave the OS to determine the correct path
                    // seperator type and the drive letter together with the 
                    // volume path and hard link file path.
                    ShlwApi.PathAppend(fileFullPathBuilder, volumeNameBuffer.ToString());

                    // Skip paths that are too long to be opened.
                    if (fileFullPathBuilder.Length <= ShortPathMaxLength)
                    {
                        string filePath = fileFullPathBuilder.ToString();

                        // A link is kept only when its folder is a subfolder of destinationFolder,
                        // e.g. root "D:\Cache\Temp" keeps "D:\Cache\Temp\1a2b\f.txt".
                        if (FileExistsInSpecifiedPath(destinationFolder, filePath))
                        {
                            result.Add(filePath);
                        }
                    }

                    fileFullPathBuilder.Clear();
                    fileFullPathBuilder.Append(volumeName);
                }
                while (FindNextHardLinkName(findStream, ref szVolumeName, volumeNameBuffer));
            }
            catch (Exception exception)
            {
                // Links collected before the exception stay in the returned list.
                Logger.Debug(exception);
            }
            finally
            {
                // Close the stream we have open.
                Kernel32.FindClose(findStream);
            }
            return result;
        }

        /// <summary>
        /// Appends the path to its volume mount point and uses that form when it differs from the
        /// input, ignoring case and the prefix. If any of the three steps fails, the input is kept;
        /// either way the result carries the "\\?\" prefix.
        /// </summary>
        public static string UpdateVolumeLongNameForPath(string filePath)
        {
            StringBuilder volumeNameBuffer = new StringBuilder(MaxPathLength);

            if (Kernel32.GetVolumePathName(filePath, volumeNameBuffer, int.MaxValue)
                && ShlwApi.PathAppend(volumeNameBuffer, filePath)
                && !string.Equals(AddLongPathPrefix(filePath), AddLongPathPrefix(volumeNameBuffer.ToString()), StringComparison.OrdinalIgnoreCase))
            {
                filePath = volumeNameBuffer.ToString();
            }

            return AddLongPathPrefix(filePath);
        }

        /// <summary>
        /// Carries the fields copied from WIN32_FIND_DATA. Directory is filled by the enumerator,
        /// not by the find helpers.
        /// </summary>
        private struct SimpleFileInfo
        {
            public string Name { get; set; }
            public string ShortName { get; set; }
            public string Directory { get; set; }
            public FileAttributes Attributes { get; set; }
        }

        /// <summary>
        /// Turns off WOW64 file-system redirection only for a 32-bit process on a 64-bit OS, so
        /// System32 paths are not redirected while enumerating. Redirection is per thread, so the
        /// using block must stay on one thread.
        /// </summary>
        private class DisableWow64FsRedirectionBlock : IDisposable
        {
            private IntPtr oldValue;
            private bool disabled;
            private DisableWow64FsRedirectionBlock()
            {
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // disabled records success, so Dispose only reverts what was actually changed.
                    if (!(disabled = Kernel32.Wow64DisableWow64FsRedirection(out oldValue)))
                    {
                        Logger.Debug("DisableWow64FsRedirectionBlock: Redirection was not disabled! ErrorCode: " + Helper.FormatLastErrorCodeInHex());
                    }
                }
            }

            /// <summary>
            /// The constructor is private, and the object is handed out only as IDisposable, meant
            /// for a using block.
            /// </summary>
            public static IDisposable DeclareNew()
            {
                return new DisableWow64FsRedirectionBlock();
            }

            #region IDisposable Members

            void IDisposable.Dispose()
            {
                // Reverts the saved redirection state only when this instance disabled it.
                if (disabled && !Kernel32.Wow64RevertWow64FsRedirection(oldValue))
                {
                    Logger.Debug("Wow64RevertWow64FsRedirection: Redirection was not enabled! ErrorCode: " + Helper.FormatLastErrorCodeInHex());
                }
            }

            #endregion
        }

        /// <summary>
        /// Collects the combined paths of all entries accepted by filter. Each folder is added
        /// before its contents, because the callback runs before recursion;
        /// DeleteDirectoryRecursive relies on that order.
        /// </summary>
        private static IList<string> GetFiles(string directoryPath, Func<SimpleFileInfo, bool> filter)
        {
            List<string> fsobjectPaths = new List<string>();
            Action<SimpleFileInfo> handleFileInfo = (fileInfo) =>
            {
                if (filter(fileInfo))
                {
                    fsobjectPaths.Add(Path.Combine(fileInfo.Directory, fileInfo.Name));
                }
            };

            bool result = true;
            using (DisableWow64FsRedirectionBlock.DeclareNew())
            {
                result = EnumerateAllFilesRecursive(directoryPath, handleFileInfo);
            }

            // Enumeration is all-or-nothing: after any failure the partial list is logged and then
            // cleared, so callers get an empty list.
            Logger.DebugIf(!result, "GetFiles: clear paths after errors: [" + string.Join(Environment.NewLine, fsobjectPaths) + "]");
            if (!result)
            {
                fsobjectPaths.Clear();
            }

            return fsobjectPaths;
        }

        private static bool EnumerateAllFilesRecursive(string folderPath, Action<SimpleFileInfo> handleFileInfo)
        {
            var isEnumerated = true;
            // The folder is turned into its prefixed volume form so that deep trees beyond
            // MaxPathLength can still be listed.
            var longPathFolderPath = UpdateVolumeLongNameForPath(folderPath);
            SimpleFileInfo fileInfo;
            // The "*" pattern matches every entry, including "." and "..", which the callback
            // therefore also receives.
            IntPtr handle = FindFirstFileName(Path.Combine(longPathFolderPath, "*"), out fileInfo);
            // A folder that cannot be opened fails the whole walk, since the false result is
            // passed up to GetFiles.
            if (handle == Helper.InvalidHandleValue)
            {
                Logger.Debug("EnumerateAllFilesRecursive failed to find any file, ErrorCode: " + Helper.FormatLastErrorCodeInHex());
                return false;
            }

            try
            {
                do
                {
                    // The find helpers leave Directory empty, so it is set here for each entry
                    // before the callback sees it.
                    fileInfo.Directory = longPathFolderPath;
                    handleFileInfo(fileInfo);
                    // Recurse into subfolders, skipping "." and ".." to avoid endless
                    // self-recursion. A failure in a subfolder ends this loop as well.
                    if (fileInfo.Attributes.HasFlag(FileAttributes.Directory) && fileInfo.Name != "." && fileInfo.Name != "..")
                    {
                        isEnumerated = EnumerateAllFilesRecursive(Path.Combine(longPathFolderPath, fileInfo.Name), handleFileInfo);
                    }
                }
                while (isEnumerated && FindNextFileName(handle, out fileInfo));
            }
            catch (Exception exception)
            {
                Logger.Debug(exception);
                // An exception from the callback or recursion is turned into a false result; the
                // handle is still closed in finally.
                isEnumerated = false;
            }
            finally
            {
                // Close the stream we have open.
                Kernel32.FindClose(handle);
            }

            return isEnumerated;
        }

        /// <summary>
        /// Searches every subfolder below rootPath (not rootPath itself) for one equal to the
        /// file's folder. Path.Combine returns filePath unchanged when it is rooted, so the second
        /// test checks the file itself. Directory.GetDirectories throws if rootPath is missing,
        /// which GetFileHardLinks checks first.
        /// </summary>
        public static bool FileExistsInSpecifiedPath(string rootPath, string filePath)
        {
            string sourceFileDirectoryPath = Path.GetDirectoryName(filePath);
            foreach (var directory in Directory.GetDirectories(rootPath, "*", SearchOption.AllDirectories))
            {
                if (directory.Equals(sourceFileDirectoryPath, StringComparison.OrdinalIgnoreCase) &&
                        File.Exists(Path.Combine(directory, filePath)))
                {
                    return true;
                }
            }
            return false;
        }

        public static DirectoryInfo TryToCreateSubFolder(string folderPath, string subFolderName)
        {
            string subFolderPath = Path.Combine(folderPath, subFolderName);
            DirectoryInfo info = null;
            try
            {
                // Directory.CreateDirectory also succeeds for an existing folder and returns it;
                // only exceptions give null.
                info = Directory.CreateDirectory(subFolderPath);
            }
            catch (Exception exception)
            {
                Logger.Debug(exception);
            }

            return info;
        }

        /// <summary>
        /// Deletes the destination folder.
        /// </summary>
        /// <param name="destFolderPath">The folder path being deleted.</param>
        /// <returns><c>True</c> if folder is not found or successfully deleted, otherwise <c>False</c>.</returns>
        public static bool DeleteDirectory(string destFolderPath)
        {
            // A missing folder counts as success, so the full delete runs only for an existing
            // directory.
            return !DirectoryExists(destFolderPath) || DirectoryDeleteAll(destFolderPath);
        }

        /// <summary>
        /// Copies the specified source file name.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="destFileName">Name of the destination file.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns><c>True</c> if copying completed successfully, otherwise <c>False</c>.</returns>
        public static bool CopyFile(string sourceFileName, string destFileName, bool overwrite)
        {
            // Both paths get the long-path prefix before the Win32 calls, so long names work.
            var sourceNetFileName = AddLongPathPrefix(sourceFileName);
            if (!FileExists(sourceNetFileName))
            {
                return false;
            }

            var destinationNetFileName = AddLongPathPrefix(destFileName);
            // An old destination is deleted first only when overwrite is set; without overwrite
            // an existing target is kept and the copy fails.
            if (FileExists(destinationNetFileName) && overwrite && !DeleteFile(destinationNetFileName))
            {
                // A failed delete is only logged; the copy is still tried and may overwrite the
                // file itself.
                Logger.DebugIf(true, "CopyFile: failed to delete old file " + destinationNetFileName + " : " + Helper.FormatLastErrorCodeInHex());
            }

            // The third argument is "fail if exists", so without overwrite an existing target
            // makes the copy return false.
            bool copied = Kernel32.CopyFile(sourceNetFileName, destinationNetFileName, !overwrite);
            Logger.DebugIf(!copied, "CopyFile: failed to copy to file: " + Helper.FormatLastErrorCodeInHex());

            return copied;
        }

        /// <summary>
        /// Win32 CreateDirectory creates only the last folder level, so the parent must already
        /// exist. An already existing folder is treated as success.
        /// </summary>
        public static bool TryCreateDestinationFolder(string destFolderPath, out DirectoryInfo destFolder)
        {
            destFolder = null;
            var destNetFolderPath = AddLongPathPrefix(destFolderPath);

            if (!Kernel32.CreateDirectory(destNetFolderPath, IntPtr.Zero))
            {
                // Only an existing directory counts as success, once a DirectoryInfo can be built
                // for it; a file of that name does not.
                if (DirectoryExists(destNetFolderPath))
                {
                    if (TryGetDirectoryInfo(destFolderPath, out destFolder) && destFolder != null)
                    {
                        return true;
                    }
                }
                return false;
            }
            return TryGetDirectoryInfo(destFolderPath, out destFolder);
        }

        /// <summary>
        /// Builds a DirectoryInfo without checking the disk; only an invalid path string makes it
        /// return false with null.
        /// </summary>
        private static bool TryGetDirectoryInfo(string destFolderPath, out DirectoryInfo destFolder)
        {
            bool result = false;
            destFolder = null;
            try
            {
                destFolder = new DirectoryInfo(destFolderPath);
                result = true;
            }
            catch (Exception exception)
            {
                Logger.Debug(exception);
            }

            return result;
        }

        public static bool FileSystemObjectExists(string path)
        {
            // True for both files and directories.
            return Kernel32.GetFileAttributes(AddLongPathPrefix(path)) != InvalidFileAttributes;
        }

        public static bool DirectoryExists(string path)
        {
            // False when attributes cannot be read for any reason, not only for a missing path.
            return TryGetFileAttributes(path, out var fileAttributes) && fileAttributes.HasFlag(FileAttributes.Directory);
        }

        public static string AddLongPathPrefix(string path)
        {
            // Checks only the literal prefix, e.g. "C:\a" becomes "\\?\C:\a", while "\\?\C:\a"
            // stays as is.
            return path.StartsWith(LongFileNamePrefix)
                ? path
                : LongFileNamePrefix + path;
        }

        private static string RemoveLongNamePrefix(string path)
        {
            return path.StartsWith(LongFileNamePrefix)
                ? path.Substring(LongFileNamePrefix.Length)
                : path;
        }

        /// <summary>
        /// Gets the unique number.
        /// </summary>
        /// <returns>File Time in UTC Format.</returns>
        private static long GetUniqueNumber()
        {
            // Returns the count of 100-nanosecond ticks since 1601 (UTC). Two calls within one
            // clock tick can return the same value, which the caller's Directory.Exists loop
            // covers.
            return DateTime.UtcNow.ToFileTime();
        }

        /// <summary>
        /// The get temporary folder.
        /// </summary>
        /// <returns>The Temporary Folder's full name.</returns>
        private static string GetTemporaryFolder()
        {
            // Uses the cache base path from the vault file cache object and returns an empty
            // string when there is none or it does not exist on disk.
            string temporaryCacheFolder = EDP.Utils.GetEDMS_VaultFileCache()?.GetCacheBasePath();
            if (String.IsNullOrWhiteSpace(temporaryCacheFolder) || !Directory.Exists(temporaryCacheFolder))
            {
                return String.Empty;
            }

            // Returns null when the Temp subfolder cannot be created.
            return TryToCreateSubFolder(temporaryCacheFolder, TemporarySubFolderName)?.FullName;
        }

        /// <summary>
        /// Creates hardlink, returns full path before hard link or string.Empty if failed.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <param name="hardLinksFolderPath">
        /// The hard Links Folder Path.
        /// </param>
        /// <returns>
        /// Full path of the hard link.
        /// </returns>
        private static string CreateHardLink(string filePath, string hardLinksFolderPath)
        {
            string hardLinkPath = string.Empty;
            // Each link gets its own unique folder, so it can keep the source file's name without
            // clashing with other links.
            DirectoryInfo hardLinkFolder = CreateUniqueSubFolderInLocation(hardLinksFolderPath);
            if (hardLinkFolder != null)
            {
                string linkPath = Path.Combine(hardLinkFolder.FullName, Path.GetFileName(filePath));
                try
                {
                    // Hard links work only on the same volume, so this fails when the cache is on
                    // a different volume from the file.
                    if (CreateHardLinkCore(linkPath, filePath))
                    {
                        hardLinkPath = linkPath;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Debug(exception);
                }

                if (String.IsNullOrWhiteSpace(hardLinkPath))
                {
                    // The new folder is removed when no link was made, so failed attempts leave
                    // nothing behind; this call itself is outside the try.
                    Directory.Delete(hardLinkFolder.FullName);
                }
            }

            return hardLinkPath;
        }

        /// <summary>
        /// Deletes the specified folder with all its content.
        /// </summary>
        /// <param name="destFolder">
        /// The destination Folder.
        /// </param>
        /// <returns>
        /// <c>True</c> if operation complete successfully, otherwise <c>False</c> 
        /// </returns>
        private static bool DirectoryDeleteAll(string destFolder)
        {
            bool deleted = false;
            try
            {
                // Read-only and similar attributes are cleared on the folder and every entry so
                // Delete(true) is not refused. A failure midway can leave the tree partly deleted
                // and returns false.
                DirectoryInfo directory = new DirectoryInfo(destFolder) { Attributes = FileAttributes.Normal };

                foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                directory.Delete(true);
                deleted = true;
            }
            catch (Exception exception)
            {
                Logger.Debug(exception);
            }

            return deleted;
        }

        public static bool DeleteDirectoryRecursive(string folderPath)
        {
            var longPathFolderName = FileHelper.UpdateVolumeLongNameForPath(folderPath);
            // The "." and ".." entries returned by FindFirstFile are skipped.
            var fsobjectPaths = FileHelper.GetFiles(longPathFolderName, (fileInfo) =>
            {
                Logger.Debug("Enumerate file: '" + fileInfo.Name + "'");
                return fileInfo.Name != "." && fileInfo.Name != "..";
            });

            // ToArray materialises the lazy Where before the shared list is changed, so
            // enumeration doesn't hit a modified list. All stops at the first path whose delete
            // fails.
            Func<IEnumerable<string>, Func<string, bool>, bool> deleter = (paths, fsobjectDeleter) =>
            {
                var pathsToDelete = paths.ToArray();
                foreach (var path in pathsToDelete)
                {
                    fsobjectPaths.Remove(path);
                }
                return pathsToDelete.All(fsobjectDeleter);
            };

            // Files go first, then folders in reverse order so children come before parents, then
            // the root. If enumeration failed, the list is empty and only the root removal is
            // tried.
            return deleter(fsobjectPaths.Where(FileHelper.FileExists), FileHelper.DeleteFile) &&
                    deleter(fsobjectPaths.Where(FileHelper.DirectoryExists).Reverse(), FileHelper.RemoveDirectory) &&
                    FileHelper.RemoveDirectory(longPathFolderName);
        }

        private static bool PrepareFileSystemObjectForDelete(string filePath)
        {
            // The attributes read here serve only the failure log; they are then replaced with
            // Normal whatever they were.
            var isGetFileAttributes = TryGetFileAttributes(filePath, out var fileAttributes);
            Logger.DebugIf(!isGetFileAttributes, "PrepareFileSystemObjectForDelete: " + filePath + " couldn't Get attributes. " + Helper.FormatLastErrorCodeInHex());

            fileAttributes = FileAttributes.Normal;

            var isSetFileAttributes = TrySetFileAttributes(filePath, fileAttributes);
            Logger.DebugIf(!isSetFileAttributes, "PrepareFileSystemObjectForDelete: " + filePath + " couldn't Set attributes. " + Helper.FormatLastErrorCodeInHex());

            return isSetFileAttributes;
        }

        public static bool DeleteFile(string filePath)
        {
            // The path is turned into its prefixed volume form, and attributes are reset so
            // read-only files can be deleted. The result of that reset is not checked.
            filePath = UpdateVolumeLongNameForPath(filePath);

            PrepareFileSystemObjectForDelete(filePath);
            var deleted = Kernel32.DeleteFile(filePath);

            Logger.DebugIf(deleted, "DeleteFile " + filePath + " successed.");
            Logger.DebugIf(!deleted, "DeleteFile " + filePath + " failed. " + Helper.FormatLastErrorCodeInHex());

            return deleted;
        }

        public static bool RemoveDirectory(string folderPath)
        {
            folderPath = UpdateVolumeLongNameForPath(folderPath);

            PrepareFileSystemObjectForDelete(folderPath);
            // Win32 RemoveDirectory removes only an empty folder, so its contents must be deleted
            // first.
            var deleted = Kernel32.RemoveDirectory(folderPath);

            Logger.DebugIf(deleted, "RemoveDirectory " + folderPath + " successed.");
            Logger.DebugIf(!deleted, "RemoveDirectory " + folderPath + " failed. " + Helper.FormatLastErrorCodeInHex());

            return deleted;
        }

        private static bool CreateHardLinkCore(string linkName, string existingFileName)
        {
            // Win32 takes the new link name first and the existing file second; both are prefixed
            // for long paths.
            string linkNameWithLongPath = AddLongPathPrefix(linkName);
            string existingFileNameWithLongPath = AddLongPathPrefix(existingFileName);
            return Kernel32.CreateHardLink(linkNameWithLongPath, existingFileNameWithLongPath, IntPtr.Zero);
        }

        public static IntPtr FindFirstHardLinkName(string fileName, uint flags, ref uint stringLength, StringBuilder fileNameBuffer)
        {
            // The length is in/out, so it is reset to the buffer capacity before every call.
            stringLength = (uint)fileNameBuffer.Capacity;
            fileNameBuffer.Clear();
            return Kernel32.FindFirstFileName(fileName, flags, ref stringLength, fileNameBuffer);
        }

        public static bool FindNextHardLinkName(IntPtr findStream, ref uint stringLength, StringBuilder fileName)
        {
            stringLength = (uint)fileName.Capacity;
            fileName.Clear();
            return Kernel32.FindNextFileName(findStream, ref stringLength, fileName);
        }

        private static IntPtr FindFirstFileName(string fileName, out SimpleFileInfo fileInfo)
        {
            fileInfo = new SimpleFileInfo();
            // Attributes start as the all-bits "invalid" value, so a failed lookup leaves a
            // recognisable marker.
            fileInfo.Attributes = unchecked((FileAttributes)InvalidFileAttributes);

            Kernel32.WIN32_FIND_DATA fileData;
            var handle = Kernel32.FindFirstFile(fileName, out fileData);
            if (handle != Helper.InvalidHandleValue)
            {
                fileInfo.Name = fileData.FileName;
                fileInfo.ShortName = fileData.AlternateFileName;
                fileInfo.Attributes = (FileAttributes)(int)fileData.FileAttributes;
            }

            return handle;
        }

        private static bool FindNextFileName(IntPtr findStream, out SimpleFileInfo fileInfo)
        {
            fileInfo = new SimpleFileInfo();
            fileInfo.Attributes = unchecked((FileAttributes)InvalidFileAttributes);

            Kernel32.WIN32_FIND_DATA fileData;
            // Returns false after the last entry or on error; the entry is filled only on success.
            var result = Kernel32.FindNextFile(findStream, out fileData);
            if (result)
            {
                fileInfo.Name = fileData.FileName;
                fileInfo.ShortName = fileData.AlternateFileName;
                fileInfo.Attributes = (FileAttributes)(int)fileData.FileAttributes;
            }

            return result;
        }

        public static bool FileExists(string path)
        {
            return TryGetFileAttributes(path, out var fileAttributes) && !fileAttributes.HasFlag(FileAttributes.Directory);
        }

        public static bool TryGetFileAttributes(string path, out FileAttributes attributes)
        {
            var attributesRaw = Kernel32.GetFileAttributes(AddLongPathPrefix(path));
            attributes = (FileAttributes)(int)attributesRaw;
            return attributesRaw != InvalidFileAttributes;
        }

        public static bool TrySetFileAttributes(string path, FileAttributes attributes)
        {
            return Kernel32.SetFileAttributes(AddLongPathPrefix(path), (uint)attributes);
        }

        public static bool IsPathRelative(string path)
        {
            // Only a colon or a leading "\\" marks a path as absolute, e.g. "a\b" and "\a" give
            // true, while "C:\a" and "\\srv\s" give false.
            return path.IndexOf(':') == -1 && !path.StartsWith(@"\\");
        }
    }
}
