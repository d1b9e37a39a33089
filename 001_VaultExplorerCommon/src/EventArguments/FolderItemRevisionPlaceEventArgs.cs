/*
 * Carries a folder item-revision place notification to handlers.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class FolderItemRevisionPlaceEventArgs : EventArgs
    {
        public IVEN_Folder_ItemRevisionPlace ItemRevisionPlace { get; set; }
    }
}
