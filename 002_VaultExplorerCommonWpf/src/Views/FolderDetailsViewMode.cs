namespace VaultExplorer.Common.Wpf.Views
{
    public enum FolderDetailsViewMode
    {
        /// <summary>
        /// No data shown; the other values select a virtual folder or folder details.
        /// </summary>
        NoData,

        VirtualFolder,

        FolderDetails
    }
}
