/*
 * Selection-change notification that holds the selected item and revision as untyped objects.
 * Values go in through the properties and come out through two dispatch getters, each of which
 * logs only whether its value is set. Unlike ItemRevisionPlace, these getters are not hidden from
 * editor browsing.
 */
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Notifications;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public sealed class ItemSelectionChanged : AbstractVaultExplorerNotification, IVEN_Folder_ItemsSelectionChanged
{
    public object Item { get; set; }

    public object Revision { get; set; }

    [DispId(3710)]
    public object Internal_GetItem()
    {
        Logger.Debug($"-- TT {nameof(ItemSelectionChanged)} Item: {Item != null}");
        return Item;
    }

    [DispId(3736)]
    public object Internal_GetRevision()
    {
        Logger.Debug($"-- TT {nameof(ItemSelectionChanged)} Revision: {Revision != null}");
        return Revision;
    }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "VEN_Folder_ItemsSelectionChanged";
}
