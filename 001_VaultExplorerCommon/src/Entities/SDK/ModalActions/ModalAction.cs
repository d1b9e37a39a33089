/*
 * Base modal action whose Execute shows the shared modal vault explorer held by VaultManager and
 * reports whether the dialog closed with OK. CanExecute guards Execute by checking that this
 * explorer exists. SetState_Vault positions that same explorer, so the state has to be set before
 * Execute for the dialog to open at the requested vault and folder. Subclasses override
 * ValidateInput, PerformAction and Execute to supply their own work.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.ModalActions;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ModalAction : SupportService, IModalAction
{
    [DispId(3598)]
    public string GetCurrentVaultGUID() =>
        string.Empty;

    [DispId(3599)]
    public string GetCurrentFolderGUID() =>
        string.Empty;

    [DispId(3600)]
    public string GetCurrentItemGUID() =>
        string.Empty;

    [DispId(3601)]
    public string GetCurrentItemRevisionGUID() =>
        string.Empty;

    [DispId(3602)]
    public string GetCurrentItemRevisionHRID() =>
        string.Empty;

    [DispId(3603)]
    public virtual bool ValidateInput() =>
        false;

    [DispId(3604)]
    public virtual bool PerformAction() =>
        true;

    [DispId(3605)]
    public virtual bool Execute()
    {
        // Returns false without showing anything when no modal explorer exists.
        if (!CanExecute())
        {
            return false;
        }

        var vaultExplorer = VaultManager.Instance.ModalVaultExplorer;

        // ShowModal returns an integer modal result, and only 1 counts as OK; any other value
        // yields false.
        const int ModalResultOk = 1;
        return ModalResultOk == IVaultExplorerFormHelper.AsForm(vaultExplorer).ShowModal();
    }

    [DispId(3606)]
    public void SetState_Vault(string argVaultGUID, string argFolderToFocusGUID, string argItemGUID, string argRevisionGUID)
    {
        // Forwards the four GUIDs to the shared explorer, and the remaining literal arguments are
        // the same on every call.
        VaultManager.Instance.ModalVaultExplorer.SetState_Vault(
            true,
            argVaultGUID,
            argFolderToFocusGUID,
            argItemGUID,
            argRevisionGUID,
            0,
            -1,
            true);
    }

    [DispId(3637)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentFolder() =>
        null;

    [DispId(3644)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetOnFolderSelectionChange() =>
        null;

    [DispId(3645)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetOnFolderSelectionChange(object argValue) { }

    [DispId(3646)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual int Internal_GetModalActionResult() =>
        -1;

    [DispId(3647)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetModalActionResult(int argValue) { }

    [DispId(3648)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void GetCurrentItemGUIDs(object argItemGUIDs) { }

    [DispId(3649)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void GetCurrentItemRevisionGUIDs(object argItemRevisionGUIDs) { }

    [DispId(3920)]
    public bool CanExecute() =>
        VaultManager.Instance.ModalVaultExplorer != null;

    /// <summary>
    /// Adds "ModalAction", so subclasses that chain to this method also answer for it.
    /// </summary>
    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "ModalAction";
}
