/*
 * Notification that holds an integer action code for a revision. A hidden dispatch getter logs the
 * code before returning it, and the service check adds "VEN_Revision_VaultAction" to the base
 * names.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Notifications;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public sealed class RevisionVaultAction : AbstractVaultExplorerNotification, IVEN_Revision_VaultAction
{
    public int Action { get; set; }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "VEN_Revision_VaultAction";

    [DispId(3717)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Internal_GetAction()
    {
        Logger.Debug($"-- TT {nameof(RevisionVaultAction)} Context: {Action}");
        return Action;
    }
}
