/*
 * Exposes file and folder checks, folder creation and opening a path in Windows Explorer as a MEF
 * export of IFileSystemService, each call passed straight to FileHelper or ProcessHelper.
 */
using System.ComponentModel.Composition;
using DXP;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Services
{
    [Export(typeof(IFileSystemService))]
    internal class FileSystemService : IFileSystemService
    {
        public bool FileExists(string path)
        {
            return FileHelper.FileExists(path);
        }

        public bool DirectoryExists(string path)
        {
            return FileHelper.DirectoryExists(path);
        }

        public bool CreateDirectory(string path)
        {
            // Only the success flag is returned; the helper's out value is discarded.
            return FileHelper.TryCreateDestinationFolder(path, out _);
        }

        public void OpenFileOrFolder(string path)
        {
            ProcessHelper.SafeStartProcess("explorer.exe", path);
        }
    }
}
