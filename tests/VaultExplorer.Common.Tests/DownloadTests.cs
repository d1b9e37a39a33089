/*
 * Tests downloading a revision's released files through the EdmRecordWrapper tree that
 * LoadFromFolderResult builds from the vault's released data folders. Listed sets up three
 * released files in nested folders, a document kind for .SchLib, and an image in the host's design
 * data. The tests copy the tree to a target and replace existing entries only when the User
 * subclass agrees. They also open a file read-only in the host and reach files on over-long paths
 * through short hard links in the host cache.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>Downloading and opening a revision's released files, as a plug-in lists and fetches them.</summary>
    public class DownloadTests
    {
        private const TULB_ReleasedFileType Released = TULB_ReleasedFileType.eULB_RFT_Release;

        /// <summary>The user at the overwrite prompt: answers as set and remembers what was asked.</summary>
        private sealed class User : RewriteConfirmationManager
        {
            /// <summary>
            /// Answer is returned for every prompt, and Asked keeps the file or folder names in the
            /// order they were prompted.
            /// </summary>
            public bool Answer;
            public List<string> Asked = new List<string>();
            public override bool IsRewriteConfirmed(string path, bool isDirectory) { Asked.Add(Path.GetFileName(path)); return Answer; }
        }

        /// <summary>The plug-in's root node over the listed records, so the download runs with the user's prompt.</summary>
        private sealed class Root : EdmRecordWrapper
        {
            /// <summary>
            /// HRID names the folder that the root creates under the target, so the files land in
            /// target\Released.
            /// </summary>
            public Root(IEnumerable<EdmRecordWrapper> children) { HRID = "Released"; Location = ""; foreach (var c in children) Children.Add(c); }
            public override bool IsDirectory => true;
            /// <summary>
            /// The root's own copy only makes sure its folder exists and reports success by whether
            /// it does.
            /// </summary>
            protected override bool CopyItem(string sourcePath, string destinationPath, RewriteConfirmationManager confirmator) =>
                Directory.CreateDirectory(Path.Combine(destinationPath, HRID)).Exists;
            /// <summary>
            /// Exposes the protected DownloadCore so the test can pass the cache root and the
            /// prompt directly.
            /// </summary>
            public int Download(string cacheRoot, string target, RewriteConfirmationManager user) => DownloadCore(cacheRoot, target, user);
        }

        private static (TestHost, List<EdmRecordWrapper>) Listed()
        {
            var h = new TestHost();
            h.Host.DocumentKinds[".SchLib"] = "SCHLIB";
            h.Host.DesignData.AddImage("", "default.png", new byte[] { 1 });
            h.ResistorRevision.AddFile(Released, "Lib/R.SchLib", "sch").AddFile(Released, "Lib/Models/R.PcbLib", "pcb").AddFile(Released, "readme.txt", "txt");
            var items = new List<EdmRecordWrapper>();
            // Only Released files are listed; the items are the top-level entries, with Lib as
            // their one FolderWrapper.
            items.LoadFromFolderResult(h.Vault.GetReleasedDataFolders(h.ResistorRevision.GUID), Released);
            return (h, items);
        }

        private static string NewFolder(params string[] parts)
        {
            // Each call gets a fresh random folder under the temp path, with any given parts
            // nested inside it.
            var path = Path.Combine(new[] { Path.GetTempPath(), "VaultExplorer.Tests", Path.GetRandomFileName() }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void Download_copies_the_released_tree_into_the_target_folder_even_on_a_long_path()
        {
            var (h, items) = Listed();
            // Two 120-character segments push the path past MaxPathLength, as the next assert
            // requires.
            var target = NewFolder(new string('d', 120), new string('e', 120));
            Assert.True(target.Length > FileHelper.MaxPathLength);

            // Each item's Download returns the number of files it copied, so the sum counts all
            // three.
            int copied = items.Sum(i => i.Download(target, h.Vault, h.ResistorRevision, Released));

            Assert.Equal(3, copied);
            Assert.Equal("sch", File.ReadAllText(Path.Combine(target, "Lib", "R.SchLib")));
            Assert.Equal("pcb", File.ReadAllText(Path.Combine(target, "Lib", "Models", "R.PcbLib")));
            Assert.Equal("txt", File.ReadAllText(Path.Combine(target, "readme.txt")));
            // The count goes through subfolders: R.SchLib directly in Lib and R.PcbLib in Models
            // make 2.
            Assert.Equal(2, items.OfType<FolderWrapper>().Single().CalculateChildrenByType<FileWrapper>());
            // An empty revision object gives nothing to copy, so 0 comes back.
            Assert.Equal(0, items[0].Download(target, h.Vault, new HostStandIn.Revision(), Released));
        }

        [Fact]
        public void An_existing_file_or_folder_is_replaced_only_when_the_user_agrees()
        {
            var (h, items) = Listed();
            var cacheRoot = h.Host.GetItemRevisionCachedFilesPath(h.Vault, h.ResistorRevision, Released).GetFilePath();
            var target = NewFolder();
            var root = new Root(items);
            // The user here would refuse, yet all three files are copied, so a first download into
            // an empty target asks nothing.
            Assert.Equal(3, root.Download(cacheRoot, target, new User()));
            var released = Path.Combine(target, "Released");
            // Local changes follow: a user edit to readme.txt and two extra files in Models, one
            // of them with a dot-leading name.
            File.WriteAllText(Path.Combine(released, "readme.txt"), "mine");
            File.WriteAllText(Path.Combine(released, "Lib", "Models", "stale.txt"), "old");
            File.WriteAllText(Path.Combine(released, "Lib", "Models", ".stale"), "old");

            var no = new User { Answer = false };
            Assert.Equal(0, root.Download(cacheRoot, target, no));
            // A refused folder still has its contents asked about, so every existing entry is
            // asked and nothing is copied.
            Assert.Equal(new[] { "Lib", "Models", "R.PcbLib", "R.SchLib", "readme.txt" }, no.Asked);
            Assert.Equal("mine", File.ReadAllText(Path.Combine(released, "readme.txt")));

            var yes = new User { Answer = true };
            Assert.Equal(3, root.Download(cacheRoot, target, yes));
            // An accepted folder is replaced whole: nothing inside Lib is asked about, and its
            // stale files are gone afterwards.
            Assert.Equal(new[] { "Lib", "readme.txt" }, yes.Asked);
            Assert.Equal("txt", File.ReadAllText(Path.Combine(released, "readme.txt")));
            Assert.False(File.Exists(Path.Combine(released, "Lib", "Models", "stale.txt")));
            Assert.False(File.Exists(Path.Combine(released, "Lib", "Models", ".stale")));
            Assert.Equal("pcb", File.ReadAllText(Path.Combine(released, "Lib", "Models", "R.PcbLib")));
        }

        [Fact]
        public void Open_gives_the_host_a_read_only_copy_of_the_cached_file()
        {
            var (h, items) = Listed();
            var file = items.OfType<FolderWrapper>().Single().Children.OfType<FileWrapper>().Single();

            // Open copies the cached file to the temp folder along with its sibling folders, then
            // hands that copy to the host.
            file.Open(h.Vault, h.ResistorRevision, Released);

            var doc = h.Host.Documents.Single();
            Assert.True(doc.Shown && doc.ReadOnly);
            Assert.Equal(("SCHLIB", h.ResistorRevision.HRID, "sch"), (doc.Kind, doc.HRID, File.ReadAllText(doc.Path)));
            Assert.StartsWith(Path.GetTempPath(), doc.Path);
            Assert.Equal("pcb", File.ReadAllText(Path.Combine(Path.GetDirectoryName(doc.Path), "Models", "R.PcbLib")));
        }

        [Fact]
        public void A_file_on_a_path_too_long_to_open_is_reached_through_a_short_hard_link_in_the_cache()
        {
            var h = new TestHost();
            // Segments of 150 and 80 characters make a path too long to open directly.
            var longFile = Path.Combine(NewFolder(new string('f', 150), new string('g', 80)), "R.SchLib");
            File.WriteAllText(longFile, "sch");

            var link = FileHelper.GetPathToOpen(longFile);

            Assert.StartsWith(Path.Combine(h.Host.GetCacheBasePath(), "Temp"), link);
            Assert.True(link.Length <= FileHelper.ShortPathMaxLength);
            Assert.Equal("sch", File.ReadAllText(link));
            // A file that does not exist gives an empty string rather than a path.
            Assert.Equal("", FileHelper.GetPathToOpen(longFile + ".missing"));
        }
    }
}
