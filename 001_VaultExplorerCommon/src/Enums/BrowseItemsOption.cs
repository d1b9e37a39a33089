namespace VaultExplorer.Common.Enums
{
    /// <summary>
    /// Options applied when browsing items in a folder; Uknown is the first member and keeps its
    /// spelling.
    /// </summary>
    public enum BrowseItemsOption
    {
        Uknown,
        LoadAllPages,
        ShowHiddenRevision,
        ShowOnlyLatest
    }
}
