using System;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.NotificationEntities
{
    public class NotificationObserver : IObserver<Notification>
    {
        public event EventHandler<Notification> OnNotificationReceive;
        public void OnNext(Notification value)
        {
            // With no subscribers the notification is silently dropped.
            OnNotificationReceive?.Invoke(this, value);
        }

        public void OnError(Exception error)
        {
            // Only the exception's Data dictionary is logged, not its message or stack trace.
            Logger.Debug("Exception notification: {0}", error.Data);
        }

        public void OnCompleted()
        {
            
        }
    }
}
