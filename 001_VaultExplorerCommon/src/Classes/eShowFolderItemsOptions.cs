namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// The browse options kept in an async context as "UserDefinedBrowseItemsOption_{value}". The
    /// values are the positions of LOAD_ALL_PAGES, SHOW_HIDDEN_REVISIONS and SHOW_ONLY_LATEST in
    /// Enums.BrowseItemsOption, by which the folder view writes those keys.
    /// </summary>
    public enum eShowFolderItemsOptions
    {
        showAllItems = 1,
        showHiddenRevision = 2,
        showOnlyLatestItem = 3
    }
}
