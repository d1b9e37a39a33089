/*
 * Checks the resolved IFileSystemService on a folder path that is longer than the classic
 * 260-character Windows limit: the temp root, a random name and segments of 200 and 100
 * characters. CreateDirectory succeeds on a new folder and again on an existing one. The existence
 * checks tell a folder from a file. Creating a folder under a parent that does not exist fails.
 */
using System.IO;
using VaultExplorer.Common.Interfaces.Services;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>The file system service the download dialogs import, over the Windows API declarations.</summary>
    public class FileSystemTests
    {
        [Fact]
        public void Folders_are_created_and_told_apart_from_files_on_long_paths()
        {
            var files = TestHost.Services.TryResolve<IFileSystemService>();
            // The 200-character segment is made with the framework's Directory.CreateDirectory, so
            // only the last, 100-character level goes through the service.
            var parent = Path.Combine(Path.GetTempPath(), "VaultExplorer.Tests", Path.GetRandomFileName(), new string('p', 200));
            Directory.CreateDirectory(parent);
            var folder = Path.Combine(parent, new string('q', 100));

            Assert.True(files.CreateDirectory(folder));
            // A second call on a folder that already exists still returns true.
            Assert.True(files.CreateDirectory(folder));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");

            Assert.True(files.DirectoryExists(folder) && !files.FileExists(folder));
            Assert.True(files.FileExists(Path.Combine(folder, "a.txt")) && !files.DirectoryExists(Path.Combine(folder, "a.txt")));
            // The parent folder "missing" does not exist, so the service returns false and does
            // not create the intermediate folders.
            Assert.False(files.CreateDirectory(Path.Combine(folder, "missing", "b")));
        }
    }
}
