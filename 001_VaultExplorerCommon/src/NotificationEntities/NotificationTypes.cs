namespace VaultExplorer.Common.NotificationEntities
{
    /// <summary>
    /// The kinds of notification that NotificationManager sends to its observers.
    /// </summary>
    public enum NotificationTypes
    {
        FolderLoaded,
        AddFolderListToForceRefresh
    }
}
