/*
 * Shared vault helpers for several jobs: turning vault call results into pass/fail with an error
 * box, logging and showing message boxes, checking which features a vault permits, recognising
 * virtual folders and reading revision lifecycle states. The HandleVaultResult overloads unwrap
 * results step by step down to the bool-and-message form, which is the only one that shows
 * anything. Feature checks mostly forward a feature name to FeatureHelper. The reuse checks also
 * require the design-reuse option and vault support.
 */
using Altium.Controls.Wpf;
using DXP;
using System.Collections.Generic;
using System.Windows;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Utils;
using MessageBox = Altium.Controls.Wpf.MessageBox;

namespace VaultExplorer.Common.Utils
{
    public static class EDMS
    {
        /// <summary>
        /// Looked up again on every access. The as cast yields null when the returned module does
        /// not implement IEDesignDataInterface.
        /// </summary>
        public static IEDesignDataInterface DesignDataInterface => IClientHelper.GetServerModuleByName(GlobalVars.Client, "EDesignData") as IEDesignDataInterface;

        public const string GuidFolderSharedWithMe = "ABD8DBAB-2E14-4439-8CBB-43548F1CFB43";

        /// <summary>
        /// Holds the enum names of four virtual folders plus one GUID, so folder IDs are matched
        /// against both forms. The list order is what GetVirtualFolderOrder reports; for example,
        /// GuidFolderSharedWithMe has order 4.
        /// </summary>
        public static readonly List<string> VirtualFoldersList = new List<string>
        {
            VirtualFolders.LibraryHealth.ToString(),
            VirtualFolders.PartRequest.ToString(),
            VirtualFolders.ApprovalRequest.ToString(),
            VirtualFolders.AdvancedSearch.ToString(),
            GuidFolderSharedWithMe
        };

        /// <summary>
        /// The error text is the description, or a default line when the description is blank, then
        /// a newline, then the message. For example, description "Check in failed" and message
        /// "Timeout" give those two lines. The error box appears only on failure outside silent
        /// mode, and success is returned unchanged either way.
        /// </summary>
        public static bool HandleVaultResult(bool success, string message, string description, bool silentMode)
        {
            var errText = string.IsNullOrWhiteSpace(description) ? "A problem has occurred talking to your release vault:" : description;
            errText += System.Environment.NewLine;
            errText += message;
            if (!success && !silentMode)
                ShowError(errText);
            return success;
        }

        public static bool HandleVaultResult(IEDM_Result result, string description, bool silentMode)
        {
            // A missing result counts as a failure with a fixed message, so the caller gets false
            // rather than an exception.
            if (result == null)
                return HandleVaultResult(false, "No response received.", description, silentMode);

            return HandleVaultResult(result.GetSuccess(), result.GetMessage(), description, silentMode);
        }

        public static bool HandleVaultResult(IEDM_AsyncResult result, string description, bool silentMode)
        {
            if (result == null)
                return HandleVaultResult(false, "No response received.", description, silentMode);

            // Unwraps the async result and passes its output on to the overload that matches its
            // type.
            return HandleVaultResult(result.GetOutput(), description, silentMode);
        }

        /// <summary>
        /// Never silent. When the inner result is present it reports its first error message;
        /// otherwise it falls back to the general handler with the outer result.
        /// </summary>
        public static bool HandleFirstEditResult(IEDM_AsyncBasicResult result, string description)
        {
            if (result == null || result.GetResult() == null)
            {
                return HandleVaultResult(result, description, false);
            }

            return HandleVaultResult(result.GetResult().GetSuccess(), result.GetResult().GetFirstErrorMessage(), description, false);
        }
        /// <summary>
        /// Unlike the other Show helpers, this one logs nothing and uses an empty caption.
        /// </summary>
        public static void ShowMessage(string argText)
        {
            MessageBox.Show(argText, "", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void ShowWarning(string argText, string argCaption = "")
        {
            // The caption is logged only when it has visible text, while the body is always logged
            // at Debug level.
            if (!string.IsNullOrWhiteSpace(argCaption))
                Logger.Debug(argCaption);
            Logger.Debug(argText);
            MessageBox.Show(argText, argCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static void ShowError(string argText, string argCaption = "")
        {
            if (!string.IsNullOrWhiteSpace(argCaption))
                Logger.Debug(argCaption);
            Logger.Debug(argText);
            MessageBox.Show(argText, argCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void ShowInfo(string argText, string argCaption = "")
        {
            if (!string.IsNullOrWhiteSpace(argCaption))
                Logger.Debug(argCaption);
            // Logs at Info level, unlike the Debug logging of warnings and errors.
            Logger.Info(argText);
            MessageBox.Show(argText, argCaption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static bool ShowConfirmYesNo(string argText, string argCaption = "")
        {
            if (!string.IsNullOrWhiteSpace(argCaption))
                Logger.Debug(argCaption);
            Logger.Info(argText);
            // Only a Yes answer returns true; any other way of closing the box returns false.
            return MessageBox.Show(argText, argCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static IEDMS_Vault GetEnterpriseVault()
        {
            // Null when no server manager is available, and nothing is cached between calls.
            var serverManager = EDP.Utils.GetDXPServerManager();
            return serverManager?.GetEnterpriseVault();
        }

        public static bool IsVaultEnterprise(IEDMS_Vault vault)
        {
            // Compares against a freshly fetched enterprise vault with == on the interface, which
            // means reference identity. A null vault is never treated as enterprise.
            return vault != null && GetEnterpriseVault() == vault;
        }

        public static bool PartRequestsIsAvailable(IEDMS_Vault vault)
        {
            // Four checks must all pass, in this order: a non-null vault, a service URL that
            // differs from one fixed address by plain string comparison, being the enterprise
            // vault, and vault support for part requests.
            return vault != null && vault.GetServiceURL() != "http://vault.live.altium.com" && IsVaultEnterprise(vault) && vault.IsFeatureSupported("PartRequestsSupport");
        }

        public static bool PartRequestsIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_AFS_PartRequest");
        }

        public static bool LifecycleApprovalIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_AFS_LifecycleApproval");
        }

        public static bool WhereUsedIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_AFS_Component_WhereUsed");
        }

        public static bool AltiumAfsLifecycleIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_AFS_Lifecycle");
        }

        public static bool ManagedOutjobsIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_Vault_Managed_Outjobs");
        }

        public static bool ReuseSnippetsIsAllowed(IEDMS_Vault vault)
        {
            // Design reuse is checked first, so when it is off FeatureHelper is not asked about
            // the suffixed feature.
            return DesignReuseIsAllowed(vault) && FeatureHelper.SuffixedFeatureIsAllowed(vault, "Altium_AFS_Reuse_Snippets");
        }

        public static bool ReuseBlocksIsAllowed(IEDMS_Vault vault)
        {
            return DesignReuseIsAllowed(vault) && FeatureHelper.SuffixedFeatureIsAllowed(vault, "Altium_AFS_Reuse_Blocks");
        }

        public static bool AltiumAfsComponentTemplatesIsAllowed(IEDMS_Vault vault)
        {
            return FeatureHelper.FeatureIsAllowed(vault, "Altium_AFS_Component_Templates");
        }

        public static bool IsVirtualFolder(IULB_Folder folder)
        {
            // A null folder passes a null ID, which the list does not contain, so such a folder is
            // not virtual.
            return IsVirtualFolderID(folder?.GetGUID());
        }

        public static bool IsVirtualFolderID(string folderId)
        {
            return VirtualFoldersList.Contains(folderId);
        }

        public static int GetVirtualFolderOrder(IULB_Folder folder)
        {
            // Returns -1 for a null folder and, through IndexOf, for any folder not in the list;
            // otherwise it returns its zero-based position.
            return folder == null ? -1 : VirtualFoldersList.IndexOf(folder.GetGUID());
        }

        public static IReleasedItemDocument GetReleasedItemView(bool showDocument)
        {
            IReleasedItemDocument releasedItemDocument = null;
            // When the module is missing or not an IServerModule, the loop is skipped and null is
            // returned.
            if (DesignDataInterface is IServerModule designDataInterface)
            {
                var documentCount = designDataInterface.GetDocumentCount();
                // Stops at the first document that is an IReleasedItemDocument and shows it only
                // when asked.
                for (var i = 0; i < documentCount; i++)
                {
                    var dataModuleDocument = designDataInterface.GetDocuments(i);
                    releasedItemDocument = dataModuleDocument as IReleasedItemDocument;
                    if (releasedItemDocument != null)
                    {
                        if (showDocument)
                            GlobalVars.Client.ShowDocument(dataModuleDocument);
                        break;
                    }
                }
            }
            return releasedItemDocument;
        }

        /// <summary>
        /// A revision whose lifecycle state cannot be found counts as not initial.
        /// </summary>
        public static bool IsInInitialState(this IEDMS_Vault vault, IULB_ItemRevision itemRevision) =>
            vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID())?.GetIsInitialState() ?? false;

        public static bool IsUsableRevision(this IEDMS_Vault vault, IULB_ItemRevision itemRevision)
        {
            // An unknown state counts as usable, while a known one must be past its initial state
            // and applicable.
            var lifeCycleState = vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID());
            return lifeCycleState == null || (!lifeCycleState.GetIsInitialState() && lifeCycleState.GetIsApplicable());
        }

        /// <summary>
        /// Needs both the global design-reuse option and vault support, and turning off either one
        /// disables reuse snippets and reuse blocks.
        /// </summary>
        private static bool DesignReuseIsAllowed(IEDMS_Vault vault) => VaultManager.IsDesignReuseOptionEnable && FeatureHelper.FeatureIsSupported(vault, "DesignReuseSupport");
    }
}
