/*
 * Notification that carries an item and a revision as untyped objects. Both are set through
 * properties and read through the hidden dispatch getters, which log only whether each value is
 * non-null. The service check adds "VEN_Folder_ItemRevisionPlace" to the names the base
 * recognises.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Notifications;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public sealed class ItemRevisionPlace : AbstractVaultExplorerNotification, IVEN_Folder_ItemRevisionPlace
{
    public object Item { get; set; }

    public object Revision { get; set; }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "VEN_Folder_ItemRevisionPlace";

    [DispId(4052)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetItem()
    {
        Logger.Debug($"-- TT {nameof(ItemRevisionPlace)} Item: {Item != null}");
        return Item;
    }

    [DispId(4053)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetRevision()
    {
        Logger.Debug($"-- TT {nameof(ItemRevisionPlace)} Revision: {Revision != null}");
        return Revision;
    }
}
