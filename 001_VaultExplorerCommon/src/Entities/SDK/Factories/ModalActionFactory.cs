/*
 * Creates the folder modal action that moves items, through a dispatch-visible entry and an
 * overridable public method. The dispatch entry logs and then forwards to CreateFolderModalAction,
 * so a subclass override also changes what dispatch callers receive. The service-name check adds
 * "ModalActionFactory" to whatever the base recognises.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Entities.SDK.ModalActions;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Factories;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ModalActionFactory : SupportService, IModalActionFactory
{
    [DispId(3780)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_CreateFolderModalAction(int argActionType, object argVault, string argOriginalFolderGUID, object argList)
    {
        Logger.Debug("FFF internal_CreateFolderModalAction");
        return this.CreateFolderModalAction(argActionType, argVault, argOriginalFolderGUID, argList);
    }
    
    public virtual object CreateFolderModalAction(int argActionType, object argVault, string argOriginalFolderGuid, object argList)
    {
        // The as-casts give null rather than throwing when the vault or list argument is of
        // another type.
        return new ModalActionMoveItem(argVault as IEDMS_Vault, argOriginalFolderGuid, argList as IInterfaceList);
    }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "ModalActionFactory";
}
