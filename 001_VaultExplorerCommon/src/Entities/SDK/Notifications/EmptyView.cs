/*
 * Sealed notification that adds only the "VEN_Folder_EmptyView" service name. Its data comes from
 * the inherited Sender, Vault, Parameters and Context properties.
 */
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK.Notifications
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class EmptyView : AbstractVaultExplorerNotification, IVEN_Folder_EmptyView
    {
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "VEN_Folder_EmptyView";
        }
    }
}
