/*
 * Carries a folder-list refresh notification to event handlers.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class AddFolderListToForceRefreshEventArgs : EventArgs
    {
        public IVEN_AddFolderListToForceRefresh SelectedItem { get; set; }
    }
}
