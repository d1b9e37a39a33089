/*
 * Numbers the folder context-menu actions from 1 to 22 with no gaps, so no member equals the
 * default value zero.
 */
namespace VaultExplorer.Common.Enums;

public enum CMenuFolderActions
{
    AddTopLevelFolder = 1,
    AddSubFolder = 2,
    MoveFolder = 3,
    DeleteFolder = 4,
    ExpandSubtree = 5,
    ExpandAll = 6,
    CollapseAll = 7,
    RefreshVault = 8,
    Properties = 9,
    MakeAFavorite = 10,
    DownloadFolder = 11,
    ConfigureVaults = 12,
    AddTopLevelFolderCopmonents = 13,
    AddTopLevelFolderGenericFolder = 14,
    AddToContentCart = 15,
    Operations = 16,
    CopyFolderStructure = 17,
    PasteFolderStructure = 18,
    RemoveComponents = 19,
    Permissions = 20,
    /// <summary>
    /// Every value is set explicitly, so CollapseSubtree keeps 21 even though it sits apart from
    /// ExpandSubtree.
    /// </summary>
    CollapseSubtree = 21,
    RefreshLibraryHealth = 22
}
