using System;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    /// Names the view page to update.
    /// </summary>
    public class ViewPageUpdateEventArgs : EventArgs
    {
        public string ViewPage { get; set; }
    }
}
