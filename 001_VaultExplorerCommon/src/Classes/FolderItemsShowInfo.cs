/*
 * Holds three display flags for a folder item listing: AllPages, HiddenItems and LatestRevisions.
 * EqualTo always compares HiddenItems and LatestRevisions, and compares AllPages only when
 * includeShowAll is true.
 */
namespace VaultExplorer.Common.Classes
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public struct FolderItemsShowInfo
    {
        public FolderItemsShowInfo(bool allPages, bool hidden, bool latest)
        {
            AllPages = allPages;
            HiddenItems = hidden;
            LatestRevisions = latest;
        }

        public bool AllPages { get; set; }

        public bool HiddenItems { get; set; }

        public bool LatestRevisions { get; set; }

        public bool EqualTo(FolderItemsShowInfo other, bool includeShowAll)
            => HiddenItems == other.HiddenItems
            && LatestRevisions == other.LatestRevisions
            && (!includeShowAll
            || AllPages == other.AllPages);

        public override string ToString()
            => $"FolderItemsShowInfo(AllPages:{AllPages}, Hidden:{HiddenItems}, LastRevision:{LatestRevisions})";
    }
}
