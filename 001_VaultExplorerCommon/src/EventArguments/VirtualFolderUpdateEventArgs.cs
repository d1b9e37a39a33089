using System;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    /// Flags for how a virtual folder update is handled.
    /// </summary>
    public class VirtualFolderUpdateEventArgs : EventArgs
    {
        public bool OnlyNotification { get; set; }
        public bool SelectVirtualFolder { get; set; }
    }
}
