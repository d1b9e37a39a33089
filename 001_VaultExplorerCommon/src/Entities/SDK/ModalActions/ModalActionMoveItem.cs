/*
 * Moves a list of vault items into a folder that the user picks in a modal vault explorer. The
 * constructor calls ResetModalVaultExplorer with a caption showing the item count and a fixed
 * panel set, then opens the explorer on the original folder. Execute shows the explorer, moves the
 * items through VaultItemsMoveManager, reports per-item failures in one message and keeps the
 * moved GUIDs for Internal_GetSuccessGUIDs. Construction must therefore come before Execute, and
 * each new instance resets the shared explorer again.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using System.Linq;
using VaultExplorer.Common.Managers;
using System;
using System.Collections.Generic;

namespace VaultExplorer.Common.Entities.SDK.ModalActions;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ModalActionMoveItem : FolderModalAction, IModalActionMoveItem
{
    private IEDMS_Vault vault;
    private IInterfaceList items;
    private string originalFolderGUID;
    /// <summary>
    /// Starts empty and is replaced with the moved GUIDs only when Execute reaches the move step
    /// without an exception.
    /// </summary>
    private IWideStrings successGUIDs;

    public ModalActionMoveItem(IEDMS_Vault argVault, string argOriginalFolderGuid, IInterfaceList argList)
    {
        this.vault = argVault;
        this.items = argList;
        this.originalFolderGUID = argOriginalFolderGuid;

        this.successGUIDs = new ADWideStrings();

        // For example, three items give the caption "*Move Item (3)".
        var vaultExplorerCaption = $"*Move Item ({this.items.GetCount()})";
        
        var panels = new TVaultExplorerPanelsSet(
            TVaultExplorerPanels.VEP_RemoteTree,
            TVaultExplorerPanels.VEP_Folders,
            TVaultExplorerPanels.VEP_BottomPane
        );
        
        VaultManager.Instance.ResetModalVaultExplorer(vaultExplorerCaption, panels, new TBrowseItemsOptionSet(TBrowseItemsOption.BIO_Files), "", "", false, true, false);

        var modalVaultExplorer = VaultManager.Instance.ModalVaultExplorer;
        
        // Focuses the explorer inside the items' vault on the folder passed as the original
        // folder.
        modalVaultExplorer.SetState_Vault(true, this.vault.GetVaultGUID(), this.originalFolderGUID, "", "", 0, -1, true);
    }


    public override bool PerformAction() {
        return true;
    }

    [DispId(4012)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetSuccessGUIDs() => this.successGUIDs;

    [DispId(3605)]
    public override bool Execute()
    {
        var moveSuccessGuids = new List<string>();
        var vaultExplorer = VaultManager.Instance.ModalVaultExplorer;
        const int ModalResultOk = 1;
        if (ModalResultOk == IVaultExplorerFormHelper.AsForm(vaultExplorer).ShowModal())
        {
            var folderTo = IVaultExplorerFormHelper.CurrentFolder(vaultExplorer);
            // A missing current folder gives an empty GUID, which fails the whitespace check
            // below, so the method returns false.
            var folderToGuid = folderTo?.GetGUID() ?? "";
            if (this.items is null || this.items.GetCount() == 0 || this.vault is null || string.IsNullOrWhiteSpace(folderToGuid))
            {
                return false;
            }

            // Picking the original folder counts as success without moving anything, and
            // successGUIDs keeps its earlier content.
            if (folderToGuid == this.originalFolderGUID)
            {
                return true;
            }

            var errors = new List<string>();
            try
            {
                // Records are read by index: a successful record contributes its GUID, and a
                // failed record adds an error block.
                var moveResult = VaultItemsMoveManager.MoveItemsInVault(this.items, folderToGuid, this.vault);
                for (var i = 0; i < moveResult.GetRecordsCount(); i++)
                {
                    var result = IEDM_RecordResultListHelper.GetRecord(moveResult, i);
                    if (result.GetSuccess())
                    {
                        moveSuccessGuids.Add(result.GetGUID());
                    }
                    else
                    {
                        IULB_Item failedItem = null;
                        for (var ii = 0; ii < this.items.GetCount(); ii++)
                        {
                            failedItem = this.items.Get(ii) as IULB_Item;
                            if (failedItem.GetGUID() == result.GetGUID())
                            {
                                break;
                            }
                        }

                        if (!(failedItem is null))
                        {
                            errors.Add($"{failedItem.GetHRID()}:{Environment.NewLine}");
                        }

                        // Each failure contributes up to three entries: the item's HRID line when
                        // a match was found, then the message, then a blank separator.
                        errors.Add($"{result.GetMessage()}{Environment.NewLine}");
                        errors.Add(Environment.NewLine);
                    }
                }

                // The dialog shows whenever any move fails; the success line is added only for
                // partial success.
                if (errors.Any())
                {
                    // One success gives "Successfully moved item. ", two or more give "items", and
                    // no success leaves the prefix empty.
                    var moveItemSuccess = moveSuccessGuids.Any() ? $"Successfully moved {(moveSuccessGuids.Count == 1 ? "item" : "items")}. " : "";
                    MessageManager.Instance.ShowExtendedMessage("Move Item Errors", moveItemSuccess + "The following items could not be moved:", errors);
                }

                this.successGUIDs = new ADWideStrings();
                moveSuccessGuids.ForEach(i => this.successGUIDs.Add(i));
                // Returns true when at least one item moved, even if other items failed.
                return moveSuccessGuids.Any();
            }
            catch (Exception ex)
            {
                // Any exception during the move or the reporting is logged, and control falls
                // through to return false.
                Logger.Debug(ex);
            }
        }
        return false;
    }
    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "ModalActionMoveItem";
}
