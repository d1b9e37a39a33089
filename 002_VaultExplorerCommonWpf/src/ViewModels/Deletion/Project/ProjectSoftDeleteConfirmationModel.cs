/*
 * Prepares the question text for deleting one or more project folders. It also exposes the vault's
 * Trash address and a command that opens it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Altium.Controls.Wpf;
using DXP;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Project
{
    public class ProjectSoftDeleteConfirmationModel
    {
        private readonly IEDMS_Vault vault;
        private ICommand gotoTrashCommand;

        public ProjectSoftDeleteConfirmationModel(List<IULB_Folder> projectsFolders, IEDMS_Vault vault)
        {
            this.vault = vault;
            
            // One folder gives "Delete <HRID>?" and three give "Delete 3 projects?". An empty list
            // also takes the count branch and yields "Delete 0 projects?".
            QuestionForUser =
                projectsFolders.Count() == 1
                    ? "Delete " + projectsFolders.First().GetHRID() + "?"
                    : $"Delete {projectsFolders.Count()} projects?";

            TrashUrl = GotoTrashCommand.GetTrashUrl(vault);
        }

        public System.Uri TrashUrl { get; }
        /// <summary>
        /// The command is created on first read and then reused.
        /// </summary>
        public ICommand GoToTrashCommand => gotoTrashCommand ?? (gotoTrashCommand = GotoTrashCommand.Create(vault));
        public string QuestionForUser { get; set; }
    }
}
