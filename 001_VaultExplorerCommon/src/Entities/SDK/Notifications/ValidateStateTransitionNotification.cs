/*
 * Notification for validating a revision's state transition: it carries the revision, the vault
 * and a parameter string in, and lets a receiver answer through SetValid and SetNote. The base is
 * given a fixed notification identifier and null. Each dispatch getter or setter reads or writes
 * the matching public property directly, so Valid stays false until something sets it.
 */
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK.Notifications;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ValidateStateTransitionNotification : BaseNotification, IValidateStateTransitionNotificationEx
{
    public ValidateStateTransitionNotification()
        : base("altium.dxp.validatestatetransitionex", null)
    {
    }

    public object Revision { get; set; }

    public string Parameters { get; set; }

    public object Vault { get; set; }

    public bool Valid { get; set; }

    public string Note { get; set; }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "ValidateStateTransitionNotificationEx";

    [DispId(4731)]
    public object Internal_GetRevision() =>
        Revision;

    [DispId(4732)]
    public object Internal_GetVault() =>
        Vault;

    [DispId(4733)]
    public string GetParameters() =>
        Parameters;

    [DispId(4734)]
    public bool GetValid() =>
        Valid;

    [DispId(4735)]
    public void SetValid(bool argV) =>
        Valid = argV;

    [DispId(4736)]
    public string GetNote() =>
        Note;

    [DispId(4737)]
    public void SetNote(string argValue) =>
        Note = argValue;
}
