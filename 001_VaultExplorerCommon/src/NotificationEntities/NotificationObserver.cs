/*
 * NotificationObserver turns a pushed stream of notifications into a .NET event: each notification
 * is raised to OnNotificationReceive handlers, while errors are only logged.
 */
using System;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.NotificationEntities
{
    public class NotificationObserver : IObserver<Notification>
    {
        public event EventHandler<Notification> OnNotificationReceive;
        public void OnNext(Notification value)
        {
            // With no handlers attached, the null check skips the call and the notification is
            // dropped.
            OnNotificationReceive?.Invoke(this, value);
        }

        public void OnError(Exception error)
        {
            Logger.Debug("Exception notification: {0}", error);
        }

        public void OnCompleted()
        {
            
        }
    }
}
