/*
 * Carries the selected folder together with a notification about the selected revision.
 */
using System;
using VaultExplorer.Common.NotificationEntities;
using DXP;

namespace VaultExplorer.Common.EventArguments
{
    public class VaultSelectionEventArgs : EventArgs
    {
        public IULB_Folder SelectedFolder { get; set; }

        public Notification SelectedRevisionNotification { get; set; }
    }
}
