/*
 * Backs the confirmation for deleting one project that still has releases and packages. It records
 * their counts and builds two labelled relation rows. It also exposes commands that open the
 * vault's Trash page or show the project's manufacture page in the web UI. The vault and the
 * project GUID are captured at construction and read later when either command runs. Both commands
 * are created on first access and reused after that.
 */
using Altium.Controls.Wpf;
using Altium.Sdk.DxpAppServer.ProjectsProxy;
using DXP;
using System;
using System.Collections.Generic;
using VaultExplorer.Common.Utils;
using GlobalVars = DXP.GlobalVars;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Project
{
    public class ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmationModel
    {
        private readonly IEDMS_Vault vault;
        private readonly string projectGuid;
        private System.Windows.Input.ICommand showDetailsCommand;
        private System.Windows.Input.ICommand gotoTrashCommand;

        public ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmationModel(ProjectReleasesAndPackagesSummary summary, IEDMS_Vault vault, IULB_Folder project)
        {
            this.vault = vault;
            // Only the GUID is kept from the project folder, and the details command later builds
            // its parameters from it.
            projectGuid = project.GetGUID();
            Title= "Confirm Delete " + project.GetHRID();
            PackagesCount = summary.PackagesNames.Count;
            ReleasesCount = summary.ReleasesNames.Count;
            
            // The rows always come in Release then Package order, with the count in each header,
            // for example "Releases (2)" and "Packages (0)". A zero count still produces a row.
            ReleasesAndPackages = new List<ProjectRelationViewModel>()
            {
               new ProjectRelationViewModel(ProjectRelationType.Release, $"Releases ({summary.ReleasesNames.Count})"),
               new ProjectRelationViewModel(ProjectRelationType.Package, $"Packages ({summary.PackagesNames.Count})")
            };

            TrashUrl = GotoTrashCommand.GetTrashUrl(vault);
        }

        public string Title { get; }
        public int PackagesCount { get; set; }
        public int ReleasesCount { get; set; }
        public List<ProjectRelationViewModel> ReleasesAndPackages { get; set; }

        public Uri TrashUrl { get; }

        public System.Windows.Input.ICommand ShowDetailsCommand
        {
            get
            {
                return showDetailsCommand ?? (showDetailsCommand = new SimpleCommand(() =>
                    {
                        // The command name and the pipe-separated key=value parameters are routed
                        // as a message to the named module.
                        string command = "WorkspaceManager:ShowInWebUI";

                        string parameters=$"VaultGUID={vault.GetVaultGUID()}" +
                                           $"|ManagedProjectGUID={projectGuid}" +
                                           $"|ManagedProjectWebUIPage=manufacture";
                        // The message targets the current client view; with no client, null is
                        // passed as the view.
                        DXP.Utils.MessageRouterSendCommandToModule(command, parameters, GlobalVars.Client?.GetCurrentView());
                    }));
            }
        }

        /// <summary>
        /// The Trash command is created once on first read and then reused.
        /// </summary>
        public System.Windows.Input.ICommand GoToTrashCommand => gotoTrashCommand ?? gotoTrashCommand ??
                                                                 (gotoTrashCommand = GotoTrashCommand.Create(vault));
    }
}
