/*
 * Notification that carries paging counts for a folder's loaded items: the total count, the count
 * on the current page and the page number. All three values are set through the public properties
 * and read back through the dispatch getters, each of which logs the value it returns. A value
 * that was never assigned reads as zero.
 */
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Notifications;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public sealed class FolderItemsLoaded : AbstractVaultExplorerNotification, IVEN_Folder_ItemsLoaded
{
    public int TotalItemsCount { get; set; }

    public int CurrentPageItemsCount { get; set; }

    public int CurrentPage { get; set; }

    [DispId(3714)]
    public int GetTotalItemsCount()
    {
        Logger.Debug($"-- TT {GetType().Name} TotalItemsCount: {TotalItemsCount}");
        return TotalItemsCount;
    }

    [DispId(3715)]
    public int GetCurrentPageItemsCount()
    {
        Logger.Debug($"-- TT {GetType().Name} CurrentPageItemsCount: {CurrentPageItemsCount}");
        return CurrentPageItemsCount;
    }

    [DispId(3716)]
    public int GetCurrentPage()
    {
        Logger.Debug($"-- TT {GetType().Name} GetCurrentPage: {CurrentPage}");
        return CurrentPage;
    }

    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "VEN_Folder_ItemsLoaded";
}
