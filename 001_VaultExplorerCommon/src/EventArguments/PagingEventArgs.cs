using System;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    /// Describes a page change as a page offset plus current page and item counts.
    /// </summary>
    public class PagingEventArgs : EventArgs
    {
        public int DeltaPage { get; set; }

        public int TotalItemsCount { get; set; }

        public int CurrentPageAmountItems { get; set; }

        public int CurrentPage { get; set; }

    }
}
