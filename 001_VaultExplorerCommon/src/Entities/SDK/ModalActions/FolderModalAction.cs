/*
 * Folder-scoped modal action that adds only "FolderModalAction" to the recognised service names
 * and inherits all behaviour.
 */
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK.ModalActions;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class FolderModalAction : ModalAction, IFolderModalAction
{
    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "FolderModalAction";
}
