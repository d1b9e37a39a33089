/*
 * Wraps the base confirmation prompt with two lists of folder paths, so that one answer for a
 * folder covers everything below it. A path is tested against the confirmed folders first and then
 * the declined ones, so a confirmed ancestor wins. The base prompt runs only when neither list
 * matches.
 */
namespace VaultExplorer.Common.Classes
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Managers;

    /// <summary>
    /// Remembers answers given for directories only. A path inside a confirmed folder is accepted
    /// without asking. A path inside a declined folder is refused without asking. Answers for
    /// single files are never remembered.
    /// </summary>
    [ComVisible(false)]
    public sealed class RecursiveRewriteConfirmationManager : RewriteConfirmationManager
    {
        private readonly List<string> confirmedRewriteFolders = new List<string>();
        private readonly List<string> declinedRewriteFolders = new List<string>();
        /// <summary>
        /// Holds the result of the latest call only; it is recomputed on every call.
        /// </summary>
        private bool confirmed;

        public override bool IsRewriteConfirmed(string path, bool isDirectory)
        {
            this.confirmed = this.confirmedRewriteFolders.Any(folderPath => IsWithinFolder(path, folderPath));

            if (!this.confirmed && !this.declinedRewriteFolders.Any(folderPath => IsWithinFolder(path, folderPath)))
            {
                this.confirmed = base.IsRewriteConfirmed(path, isDirectory);

                if (isDirectory)
                {
                    if (this.confirmed)
                    {
                        this.confirmedRewriteFolders.Add(path);
                    }
                    else
                    {
                        this.declinedRewriteFolders.Add(path);
                    }
                }
            }

            return this.confirmed;
        }

        /// <summary>
        /// Matches case-insensitively on whole path segments: folder C:\a contains C:\a\x but not
        /// C:\ab, because the next character must be a separator unless the folder already ends
        /// with one. An empty folder path matches every path.
        /// </summary>
        private static bool IsWithinFolder(string path, string folderPath)
        {
            if (!path.StartsWith(folderPath, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (path.Length == folderPath.Length || folderPath.Length == 0)
            {
                return true;
            }

            char last = folderPath[folderPath.Length - 1];
            char next = path[folderPath.Length];
            return last == '\\' || last == '/' || next == '\\' || next == '/';
        }
    }
}
