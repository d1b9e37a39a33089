/*
 * Asks the user, through a yes/no warning dialog, whether an existing file or folder may be
 * rewritten.
 */
namespace VaultExplorer.Common.Classes
{
    public class RewriteConfirmationManager
    {
        /// <summary>
        /// Virtual, so a subclass can supply the answer without showing the dialog.
        /// </summary>
        public virtual bool IsRewriteConfirmed(string path, bool isDirectory)
        {
            return Utils.EDMS.ShowConfirmYesNo((isDirectory ? "Folder" : "File") + " " + path + " already exists. Rewrite?", "Warning");
        }
    }
}
