/*
 * Carries a folder item-selection-changed notification to handlers.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class FolderItemsSelectionEventArgs : EventArgs
    {
        public IVEN_Folder_ItemsSelectionChanged SelectedItem { get; set; }
    }
}
