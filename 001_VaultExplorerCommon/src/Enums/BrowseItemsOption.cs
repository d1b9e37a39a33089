namespace VaultExplorer.Common.Enums
{
    /// <summary>
    /// Options applied when browsing items in a folder; Uknown is the first member and keeps its
    /// spelling.
    /// </summary>
    public enum BrowseItemsOption
    {
        Uknown,
        LOAD_ALL_PAGES,
        SHOW_HIDDEN_REVISIONS,
        SHOW_ONLY_LATEST,
        // Added after the saved positions 0-3, which the user's stored options refer to.
        SubFolders,
        Items,
        VIEW,
        None
    }
}
