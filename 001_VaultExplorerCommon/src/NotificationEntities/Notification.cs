/*
 * Notification carries a notification's type, command, parameter string and vault source as event
 * data; subclasses preset Type in their constructor and add their own payload.
 */
using System;
using System.Runtime.CompilerServices;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.NotificationEntities
{
    public class Notification : EventArgs
    {
        public string Parameters { get; set; }
        public IVaultNotification VaultNotification { get; set; }
        public NotificationTypes Type { get; set; }
        public string Command { get; set; }
    }

    public class NotificationAddFolderListToForceRefresh:Notification
    {
        public NotificationAddFolderListToForceRefresh()
        {
            // Type is preset so creators need not set it, but its public setter still lets later
            // code overwrite it.
            Type = NotificationTypes.AddFolderListToForceRefresh;
        }
        public DXP.IVEN_AddFolderListToForceRefresh IVEN_Instance { get; set; }
    }

    public class NotificationException:Exception
    {
        public object CustomData { get; set; }
    }
}
