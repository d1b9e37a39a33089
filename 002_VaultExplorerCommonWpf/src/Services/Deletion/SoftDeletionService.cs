/*
 * Soft-deletes vault items, projects and folders, with WPF confirmation dialogs before any server
 * call. For items, the selection is confirmed first. The item usage held in SoftDeletionData is
 * then awaited, and a usage dialog decides whether used items are deleted or skipped. The
 * remaining GUIDs are split into manufacturing packages, deleted one by one through the projects
 * service, and other items, deleted through the vault service; related items can follow in
 * suggestion mode. Projects are deleted one call per project, and folders after any project
 * folders beneath them. A loading dialog covers each server phase and is hidden in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Altium.Controls.Wpf.Dialogs;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.ProjectsProxy;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;
using VaultExplorer.Common.Constants;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Project;
using VaultExplorer.Common.Wpf.Views;
using VaultExplorer.Common.Wpf.Views.Deletion;
using ArrayOfString = Altium.Sdk.DxpAppServer.ProjectsProxy.ArrayOfString;

namespace VaultExplorer.Common.Wpf.Services.Deletion
{
    [Export(typeof(ISoftDeletionService))]
    public class SoftDeletionService : ISoftDeletionService
    {
        /// <summary>
        /// Parameter HRID that IsManufacturingPackage looks for on a binary-file revision to treat
        /// its item as a manufacturing package.
        /// </summary>
        public const string ManufacturesParameteId = "Manufactures";

        /// <summary>
        /// Runs confirmation, then the usage check, then deletion. Once the first dialog is
        /// accepted, the items and revisions travel together in one SoftDeletionData, which both
        /// later steps read.
        /// </summary>
        public async Task<SoftDeletionResult> DeleteItems(IEDMS_Vault vault, List<IULB_Item> items, List<IULB_ItemRevision> revisions)
        {
            // The same SoftDeletionData instance is read by the confirmation view model, by
            // ConfirmWhenIsUsed and by SoftDeleteItems, and its Usage.Value is awaited in the last
            // two.
            var softDeleteData = new SoftDeletionData(vault, items, revisions);

            var viewModel = new SoftDeleteConfirmationModel(softDeleteData);
            var view = new SoftDeleteConfirmation { DataContext = viewModel };
            // ShowDialog returns a nullable bool, so both false and null count as cancellation.
            if (view.ShowDialog() != true) return SoftDeletionResult.CreateCancelled();

            var taskResult = await ConfirmWhenIsUsed(softDeleteData);
            switch (taskResult)
            {
                case TaskDialogResult.IDCANCEL:
                case TaskDialogResult.IDCLOSE:
                    return SoftDeletionResult.CreateCancelled();
                // IDOK deletes the whole selection, used items included. ConfirmWhenIsUsed also
                // returns it when nothing is used or when an all-used deletion was accepted.
                case TaskDialogResult.IDOK:
                    return await SoftDeleteItems(softDeleteData, false, viewModel.IsRemoveRelatedItems);
                // IDRETRY passes excludeThatIsUsed as true, so items in the usage list are left
                // out of the deletion.
                case TaskDialogResult.IDRETRY:
                    return await SoftDeleteItems(softDeleteData, true, viewModel.IsRemoveRelatedItems);
            }
            // Any other dialog result is unexpected and raises an exception instead of deleting.
            throw new ArgumentOutOfRangeException(taskResult.ToString());
        }

        /// <summary>
        /// Deletes each confirmed project separately so that one failure does not block the rest.
        /// Failures are returned keyed by the GUID reported in the server's result.
        /// </summary>
        public ProjectSoftDeletionResult DeleteProjects(IEDMS_Vault vault, List<IULB_Folder> projectsFolders)
        {
            var viewModel = new ProjectSoftDeleteConfirmationModel(projectsFolders, vault);
            var view = new ProjectSoftDeleteConfirmation { DataContext = viewModel };
            if (view.ShowDialog() != true) return ProjectSoftDeletionResult.CreateCancelled();

            var projectsClient = GetProjectsClient(vault);
            
            var foldersGuids = new ArrayOfString();
            foldersGuids.AddRange(projectsFolders.Select(x => x.GetGUID()));

            var deletedProjectGuids = new List<string>();
            var deletionErrorsByProjectGuid = new Dictionary<string, string>();
            foreach (var folder in projectsFolders)
            {
                var guid = folder.GetGUID();

                // Each project is checked for releases and packages before deletion, costing one
                // server call per project.
                var projectReleasesAndPackages = projectsClient.GetProjectReleasesAndPackagesSummary(guid);
                if (projectReleasesAndPackages.PackagesNames.Count() > 0 || projectReleasesAndPackages.ReleasesNames.Count() > 0)
                {
                    var projectReleasesAndPackagesViewModel =
                        new ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmationModel(projectReleasesAndPackages, vault, folder);
                    var projectReleasesAndPackagesView = new ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmation { DataContext = projectReleasesAndPackagesViewModel };

                    // Declining this second dialog skips only this project, which then appears
                    // neither in the deleted list nor in the error map.
                    if (projectReleasesAndPackagesView.ShowDialog() != true)
                        continue;
                }

                // Sending a single GUID per call means First() picks the result for exactly this
                // project.
                var softDeleteResult = projectsClient.SoftDeleteProjects(new ArrayOfString { guid });
                var firstResult = softDeleteResult.First();
                if (firstResult.Success)
                    deletedProjectGuids.Add(guid);
                else
                    deletionErrorsByProjectGuid[firstResult.Guid] = firstResult.Message;
            }
            return ProjectSoftDeletionResult.Create(deletedProjectGuids, deletionErrorsByProjectGuid);
        }

        /// <summary>
        /// Confirms the folders, confirms again if any descendant is a project folder, deletes
        /// those projects, then soft-deletes the folders in manual mode and shows a summary window.
        /// </summary>
        public SoftDeletionResult DeleteFolders(IEDMS_Vault vault, List<IULB_Folder> folders, IEnumerable<IULB_Folder> descendants)
        {
            var viewModel = new SoftDeleteConfirmationModel(vault, folders);
            var view = new SoftDeleteConfirmation { DataContext = viewModel };
            if (view.ShowDialog() != true) return SoftDeletionResult.CreateCancelled();

            var vaultClient = new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(vault))
            {
                SessionID = vault.GetSessionHandle()
            };
            // Only descendants whose folder type matches the project type are collected; other
            // descendants are left to the folder deletion itself.
            var projects = descendants.Where(x => x.GetFolderTypeGUID() == Constants.Constants.FolderTypeGUIDProject).ToList();
            if (projects.Any())
            {
                // The flag tells the dialog whether more than one folder was selected.
                var projectView = new ProjectSoftDeleteConfirmationForFolder(folders.Count > 1);
                if (projectView.ShowDialog() != true) 
                    return SoftDeletionResult.CreateCancelled();
            }

            var projectsGuidsToDelete = new ArrayOfString();
            projectsGuidsToDelete.AddRange(projects.Select(x => x.GetGUID()));

            var foldersGuids = folders.Select(x => x.GetGUID()).ToList();

            ALU_EditResultList deleteResult;
            try
            {
                DialogService.ShowLoadingProgressDialog("Deleting...", "", 0);
                
                // Projects are deleted before their folders. GetProjectsClient can throw here, and
                // the finally block still closes the loading dialog.
                if (projectsGuidsToDelete.Any())
                    GetProjectsClient(vault).SoftDeleteProjects(projectsGuidsToDelete);

                deleteResult = vaultClient.SoftDeleteFolders2(foldersGuids, SoftDeleteMode.Manual, null);
            }
            finally { DialogService.HideLoadingProgressDialog(); }

            var summaryViewModel = new SummaryDeletionResultViewModel(deleteResult, folders);
            var summaryView = new SummaryDeletionResultWindow { DataContext = summaryViewModel };
            summaryView.ShowDialog();

            // The result lists only the folder GUIDs the server reported as successful.
            return SoftDeletionResult.CreateSuccess(deleteResult.Results.Where(x => x.Success).Select(x => x.GUID).ToList());
        }

        /// <summary>
        /// Builds a projects client from the discovery service's projects URL. The session handle
        /// is passed as the method group, not as a value fetched now.
        /// </summary>
        private ProjectsClient GetProjectsClient(IEDMS_Vault vault)
        {
            var discoveryService = IEDMS_DXPServerManagerHelper.GetDiscoveryService(EDP.Utils.GetDXPServerManager());
            
            // Without a discovery service no projects client can be built, so callers get an
            // InvalidOperationException.
            if(discoveryService == null) 
                throw new InvalidOperationException("Project deletion is inaccessible");
            
            return new ProjectsClient(discoveryService.ProjectsServiceUrl(), vault.GetSessionHandle);
        }

        /// <summary>
        /// Maps item usage to a dialog result. When every selected item is used, a yes/no box gives
        /// IDOK or IDCANCEL; otherwise a task dialog offers to delete all items or to skip the used
        /// ones.
        /// </summary>
        private async Task<TaskDialogResult> ConfirmWhenIsUsed(SoftDeletionData softDeletionData)
        {
            SoftDeleteRelationsAndUsage usage;
            try
            {
                // The usage data may still be loading, so a progress dialog covers the await.
                DialogService.ShowLoadingProgressDialog("Please, wait...", "", 0);
                usage = await softDeletionData.Usage.Value;
            }
            finally { DialogService.HideLoadingProgressDialog(); }

            // Compares counts only. For example, 3 selected items with 3 used GUIDs go to the
            // yes/no box, while 3 items with 1 used go to the task dialog.
            if (softDeletionData.Items.Count == usage.SoftDeleteItemsUsage.UsedItemGuids.Count)

                return ShowConfirmationWhenAllIsUsed(softDeletionData.Items, usage.SoftDeleteItemsUsage)
                    ? TaskDialogResult.IDOK : TaskDialogResult.IDCANCEL;

            return ShowConfirmationWhenIsUsed(softDeletionData.Items, usage.SoftDeleteItemsUsage);
        }

        /// <summary>
        /// Asks for confirmation when the whole selection is in use. It returns true without a
        /// dialog when nothing is used, so an empty selection passes through as IDOK.
        /// </summary>
        private bool ShowConfirmationWhenAllIsUsed(List<IULB_Item> items, SoftDeleteItemsUsage itemsUsage)
        {
            if (!itemsUsage.UsedItemGuids.Any()) return true;

            string message, description;
            // With one item, the message names its content type by friendly name, taken from the
            // first item.
            if (items.Count == 1)
            {
                message = $"{Constants.Constants.GetFriendlyNameFromContentTypeGUID(items.First().GetContentTypeGUID())} selected for deletion is currently being used";
                description = "Are you sure you want to delete it? You can't reuse it anymore.";
            }
            else
            {
                message = "Items selected for deletion are currently being used";
                description = "Are you sure you want to delete them? You can't reuse them anymore.";
            }

            var view = new ConfirmWhenIsUsedMessageBox { Message = message, Description = description };
            return view.ShowDialog() == true;
        }

        /// <summary>
        /// Builds the warning task dialog for a partly used selection. It returns IDOK at once when
        /// no item is used.
        /// </summary>
        private TaskDialogResult ShowConfirmationWhenIsUsed(List<IULB_Item> items, SoftDeleteItemsUsage itemsUsage)
        {
            if (!itemsUsage.UsedItemGuids.Any()) return TaskDialogResult.IDOK;

            // Component-specific wording, including the count of designs that use them, appears
            // only when every selected item has the component content type.
            bool isOnlyComponents = items.All(x => x.GetContentTypeGUID() == Constants.Constants.CContentTypeGUIDComponent);

            var title = "Confirm Delete";

            string topHeaderMessage, allDeleteMessage, excludeUsedMessage;
            if (isOnlyComponents)
            {
                topHeaderMessage = $"{itemsUsage.UsedItemGuids.Count} of the components selected for deletion are currently used in {itemsUsage.UsedInGuids.Count} designs." +
                                   $"\nChoose what to do next";
                allDeleteMessage = $"All components will be deleted, including those used in designs ";
                excludeUsedMessage = $"Delete only components that are not used in any designs";
            }
            else
            {
                topHeaderMessage = $"{itemsUsage.UsedItemGuids.Count} of the items selected for deletion are currently being used." +
                                   $"\nChoose what to do next";           
                allDeleteMessage = $"All items will be deleted, including those that are being used";
                excludeUsedMessage = $"Delete unsused items only, skipping items that are being used";
            }

            // The exclude button is offered only when some items are not used. For example, 5
            // items with 2 used give two buttons, while equal counts give just the delete-anyway
            // button.
            var buttons = items.Count != itemsUsage.UsedItemGuids.Count ?
                          new List<string> { $"Delete anyway\n{allDeleteMessage}", $"Exclude from deletion\n{excludeUsedMessage}" } :
                          new List<string> { $"Delete anyway\n{allDeleteMessage}" };

            return DXP.Utils.RunTaskDialog(title, topHeaderMessage, buttons, TaskDialogIcon.Warning, false);
        }

        /// <summary>
        /// Deletes the selection, optionally without used items and optionally with their related
        /// items, then shows a summary. It returns the GUIDs whose deletion succeeded.
        /// </summary>
        private async Task<SoftDeletionResult> SoftDeleteItems(SoftDeletionData softDeletionData, bool excludeThatIsUsed, bool isRemoveRelatedItems)
        {
            var vault = softDeletionData.Vault;
            var vaultServiceUrl = VaultServiceUrlHelper.GetVaultServiceUrl(vault);
            var vaultClient = new VaultClientSM(vaultServiceUrl)
            {
                SessionID = vault.GetSessionHandle()
            };

            // Usage is awaited again here for the used GUIDs and the item relations, which drive
            // filtering, related deletion and the summary.
            var usage = await softDeletionData.Usage.Value;

            List<ALU_EditResult> deletionResult;
            try
            {
                DialogService.ShowLoadingProgressDialog("Deleting...", "", 0);

                // For example, selected A, B and C with B used give A and C when excluding;
                // otherwise the full selection is deleted.
                var itemsGuidsToDelete = excludeThatIsUsed ? softDeletionData.ItemsGuids.Where(x => !usage.SoftDeleteItemsUsage.UsedItemGuids.Contains(x)).ToList() :
                                                             softDeletionData.ItemsGuids;

                // Items the user picked are deleted in manual mode, while related items further
                // down use suggestion mode.
                var manual = DeleteItems(vaultClient, itemsGuidsToDelete, vault, SoftDeleteMode.Manual);
                
                if (isRemoveRelatedItems)
                {
                    // Both the filtered list and the full selection are passed, so related items
                    // are gathered only for items actually deleted and never include any selected
                    // item.
                    var suggestions = DeleteRelatedItems(usage, itemsGuidsToDelete, softDeletionData.ItemsGuids, vaultClient, vault);

                    // Related items leave out the selection, so no item appears in both lists.
                    deletionResult = manual.Union(suggestions).ToList();
                }
                else
                {
                    deletionResult = manual;
                }
            }
            finally{ DialogService.HideLoadingProgressDialog(); }

            var items = softDeletionData.Items;
            var revisions = softDeletionData.Revisions;
            var itemRelations = usage.SoftDeleteItemRelations;

            // The summary gets the full selection, revisions and relations, so skipped items can
            // be shown next to the per-GUID statuses.
            ShowSummaryDeletionResult(items, revisions, deletionResult, itemRelations);

            return SoftDeletionResult.CreateSuccess(deletionResult.Where(x => x.Success).Select(x => x.GUID).ToList());
        }

        /// <summary>
        /// Splits the GUIDs and deletes manufacturing packages through the projects service and the
        /// rest through the vault service. The mode applies only to the vault call, and the two
        /// status lists are merged.
        /// </summary>
        private List<ALU_EditResult> DeleteItems(VaultClientSM vaultClient, List<string> itemsGuidsToDelete, IEDMS_Vault vault, SoftDeleteMode softDeleteMode)
        {
            SeparateIntoSpecialTypes(vaultClient, itemsGuidsToDelete, out var manufacturingPackagesGuids, out var otherItemsGuid);
            var deletedManufacturingPackages = DeleteManufacturerPackages(vault, manufacturingPackagesGuids);
            var otherDeleteStatuses = vaultClient.SoftDeleteItems2(otherItemsGuid, softDeleteMode, null).Results;
            return deletedManufacturingPackages.Union(otherDeleteStatuses).ToList();
        }
        
        /// <summary>
        /// Soft-deletes manufacturing packages one at a time with a portal session handle, turning
        /// each exception into a failed status with its message so later packages are still tried.
        /// </summary>
        private List<ALU_EditResult> DeleteManufacturerPackages(IEDMS_Vault vault, List<string> manufacturingPackagesGuids)
        {
            // Returning early on an empty list avoids building a projects client, which would
            // throw when no discovery service is available.
            if (!manufacturingPackagesGuids.Any()) return new List<ALU_EditResult>();
            var projectsClient = GetProjectsClient(vault);
            // The portal handle is read once and reused for every package in the loop.
            var portalTicket = GlobalVars.Client.GetDXPAltiumPortal().PortalSessionHandle();

            var result = new List<ALU_EditResult>();
            foreach (var manufacturingPackagesGuid in manufacturingPackagesGuids)
            {
                ALU_EditResult status;
                try
                {
                    projectsClient.SoftDeleteManufacturingPackage(portalTicket, manufacturingPackagesGuid);
                    status = new ALU_EditResult { GUID = manufacturingPackagesGuid, Success = true };
                }
                catch (Exception e) { status = new ALU_EditResult { GUID = manufacturingPackagesGuid, Success = false, Message = e.Message }; }
                result.Add(status);
            }
            return result;
        }

        private List<ALU_EditResult> DeleteRelatedItems(SoftDeleteRelationsAndUsage usage, List<string> itemsGuidsToDelete, List<string> selectedItemsGuids, VaultClientSM vaultClient, IEDMS_Vault vault)
        {
            // Related items are gathered only for items actually being deleted, so when used items
            // are excluded, their related items stay too. Each is taken once, and selected items
            // (excluded ones too) are left out.
            var itemsToDeleteRelatedItems = usage.SoftDeleteItemRelations.Where(x => itemsGuidsToDelete.Contains(x.ItemGuid))
                                                                         .SelectMany(x => x.RelatedItems).Select(x => x.GUID).Except(selectedItemsGuids).ToList();

            // For example, relations A→{X, B} and C→{Y}, with A and C being deleted and A, B, C
            // selected, give X and Y here.
            return DeleteItems(vaultClient, itemsToDeleteRelatedItems, vault, SoftDeleteMode.Suggestion);
        }

        /// <summary>
        /// Partitions the GUIDs into manufacturing packages and everything else. The second list
        /// keeps the input order, and together the two lists cover every input GUID.
        /// </summary>
        private void SeparateIntoSpecialTypes(VaultClientSM vaultClient, List<string> itemsGuidsToDelete, 
                                              out List<string> manufacturingPackagesGuids, out List<string> otherItemsGuid)
        {
            var manufacturingPackagesItemsGuids = GetManufacturingPackagesItemsGuids(vaultClient, itemsGuidsToDelete);
            manufacturingPackagesGuids = manufacturingPackagesItemsGuids;
            otherItemsGuid = itemsGuidsToDelete.Where(x => !manufacturingPackagesItemsGuids.Contains(x)).ToList();
        }

        /// <summary>
        /// Loads revisions with their parameters, which IsManufacturingPackage needs, and maps
        /// matches back to item GUIDs. Distinct collapses items that have several matching
        /// revisions.
        /// </summary>
        private List<string> GetManufacturingPackagesItemsGuids(VaultClientSM vaultClient, List<string> itemsGuids)
        {
            return vaultClient.GetItemRevisionsByItemIds(itemsGuids, 
                                                         new VaultRequestOptions(VaultRequestOption.VRO_IncludeRevisionParameters))
                                           .Where(IsManufacturingPackage).Select(x => x.ItemGUID).Distinct().ToList();
        }

        /// <summary>
        /// A revision counts only when it has the binary-file content type and carries a parameter
        /// whose HRID equals ManufacturesParameteId; null parameters yield false.
        /// </summary>
        private bool IsManufacturingPackage(ALU_ItemRevision x)
        {
            if (x.ContentTypeGUID != Constants.Constants.CContentTypeGUIDBinaryFile)
                return false;

            return x.RevisionParameters?.FirstOrDefault(y => y.HRID == ManufacturesParameteId) != null;
        }

        private void ShowSummaryDeletionResult(List<IULB_Item> items, List<IULB_ItemRevision> revisions, 
                                               List<ALU_EditResult> deletionStatuses, List<SoftDeleteItemRelation> itemRelations)
        {
            var viewModel = new SummaryDeletionResultViewModel(items, revisions, deletionStatuses, itemRelations);
            var view = new SummaryDeletionResultWindow { DataContext = viewModel };

            // Uses the process's main window as the owner of the summary dialog. A zero handle
            // means there is none, and the dialog is then shown without an owner.
            var parentHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            if (parentHandle != IntPtr.Zero)
            {
                var helper = new WindowInteropHelper(view);
                helper.Owner = parentHandle;
            }

            view.ShowDialog();
        }
    }
}
