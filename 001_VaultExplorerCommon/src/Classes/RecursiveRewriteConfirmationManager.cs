namespace VaultExplorer.Common.Classes
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Managers;

    /// <summary>
    /// Remembers answers given for directories only. A path that starts with a confirmed folder is
    /// accepted without asking. A path that starts with a declined folder is refused without
    /// asking. Answers for single files are never remembered.
    /// </summary>
    [ComVisible(false)]
    public sealed class RecursiveRewriteConfirmationManager : RewriteConfirmationManager
    {
        private readonly List<string> confirmedRewriteFolders = new List<string>();
        private readonly List<string> declinedRewriteFolders = new List<string>();
        private bool confirmed;

        public override bool IsRewriteConfirmed(string path, bool isDirectory)
        {
            this.confirmed = this.confirmedRewriteFolders.Any(folderPath => path.StartsWith(folderPath, System.StringComparison.OrdinalIgnoreCase));

            if (!this.confirmed && !this.declinedRewriteFolders.Any(folderPath => path.StartsWith(folderPath, System.StringComparison.OrdinalIgnoreCase)))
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
    }
}
