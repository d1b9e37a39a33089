/*
 * Process-wide observable that broadcasts Notification objects to subscribers held only by weak
 * reference, so a garbage-collected subscriber drops out without unsubscribing. Subscribe stores a
 * weak reference and returns an Unsubscriber that removes it. SendNotification copies the list
 * under a lock, calls each live observer outside the lock, and prunes references whose targets are
 * gone. A notification that fails IsAccepted is never passed to OnNext; instead, each live
 * observer receives it wrapped in a NotificationException through OnError.
 */
using System;
using System.Collections.Generic;
using VaultExplorer.Common.NotificationEntities;
using VaultExplorer.Common.Entities;

namespace VaultExplorer.Common.Managers;

public sealed class NotificationManager : IObservable<Notification>
{
    private static readonly NotificationManager instance = new NotificationManager();
    private readonly List<WeakReference<IObserver<Notification>>> observerWeakRefs = new();

    private NotificationManager() { }

    public static NotificationManager Instance => instance;
        

    /// <summary>
    /// A null observer gets null back rather than an exception. Subscribing the same observer again
    /// returns a new Unsubscriber but adds no second entry.
    /// </summary>
    public IDisposable? Subscribe(IObserver<Notification> observer)
    {
        if (observer == null)
        {
            return null;
        }

        var weakObserverWrapper = new WeakObserverEquatableWrapper(new WeakReference<IObserver<Notification>>(observer));
        AddWrappedWeakRef(weakObserverWrapper);
        return new Unsubscriber(this, weakObserverWrapper);
    }

    /// <summary>
    /// AddFolderListToForceRefresh gets its own subclass; every other type gets a plain
    /// Notification. A VaultNotification is always attached, so notifications made here always pass
    /// the FolderLoaded check in IsAccepted.
    /// </summary>
    public Notification CreateNotification(NotificationTypes type)
    {
        Notification notification = type switch
        {
            NotificationTypes.AddFolderListToForceRefresh => new NotificationAddFolderListToForceRefresh(),
            _ => new Notification
            {
                Type = type
            },
        };
        notification.VaultNotification = new VaultNotification();

        return notification;
    }

    public void SendNotification(Notification notification)
    {
        // Iterating a copy lets observers subscribe or unsubscribe from inside OnNext without
        // changing the list being walked, and keeps the lock from being held during callbacks.
        var currentObservers = CloneObserversList();
        IList<WeakReference<IObserver<Notification>>>? deadObservers = null;

        NotificationException? notificationException =
            IsAccepted(notification)
            ? null
            : new NotificationException() { CustomData = notification };

        foreach (var wref in currentObservers)
        {
            IObserver<Notification>? observer = null;

            if (!wref.TryGetTarget(out observer) || observer == null)
            {
                deadObservers ??= new List<WeakReference<IObserver<Notification>>>();
                deadObservers.Add(wref);
            }
            else if (notificationException != null)
            {
                observer.OnError(notificationException);
            }
            else
            {
                observer.OnNext(notification);
            }
        }

        if (deadObservers != null)
        {
            RemoveAll(deadObservers);
        }
    }

    /// <summary>
    /// Rejects null, and a FolderLoaded notification without a VaultNotification; every other type
    /// is accepted whatever its VaultNotification is.
    /// </summary>
    private bool IsAccepted(Notification? notification)
    {
        return notification != null
               && (notification.Type != NotificationTypes.FolderLoaded || notification.VaultNotification != null);
    }

    private IList<WeakReference<IObserver<Notification>>> CloneObserversList()
    {
        lock (observerWeakRefs)
        {
            return new List<WeakReference<IObserver<Notification>>>(observerWeakRefs);
        }
    }

    private void AddWrappedWeakRef(WeakObserverEquatableWrapper wrapper)
    {
        lock (observerWeakRefs)
        {
            // Subscribing the same observer twice stores only the first weak reference. Remove
            // matches by observer, so disposing either Unsubscriber removes it.
            if (!observerWeakRefs.Exists(wrapper.Equals))
            {
                observerWeakRefs.Add(wrapper.ObserverRef);
            }
        }
    }

    private void Remove(WeakObserverEquatableWrapper wrapper)
    {
        lock (observerWeakRefs)
        {
            // Matches by live target, so once the observer has been collected this removes
            // nothing, and the dead entry is pruned by the next SendNotification.
            observerWeakRefs.RemoveAll(wrapper.Equals);
        }
    }

    private void RemoveAll(IList<WeakReference<IObserver<Notification>>> wrefs)
    {
        lock (observerWeakRefs)
        {
            foreach (var weakRef in wrefs)
            {
                // WeakReference compares by reference here, so only the exact entries gathered
                // during the send are removed.
                observerWeakRefs.Remove(weakRef);
            }
        }
    }

    private sealed class Unsubscriber : IDisposable
    {
        private readonly NotificationManager notificationManager;
        private readonly WeakObserverEquatableWrapper weakObserverWrapper;

        public Unsubscriber(NotificationManager externalManager, WeakObserverEquatableWrapper externalObserverWrapper)
        {
            notificationManager = externalManager;
            weakObserverWrapper = externalObserverWrapper;
        }

        public void Dispose()
        {
            notificationManager.Remove(weakObserverWrapper);
        }
    }

    /// <summary>
    /// Compares weak references by the observers they point to, so two different WeakReference
    /// objects for the same observer count as equal.
    /// </summary>
    private class WeakObserverEquatableWrapper : IEquatable<WeakReference<IObserver<Notification>>>
    {
        public WeakObserverEquatableWrapper(WeakReference<IObserver<Notification>> wref)
        {
            ObserverRef = wref;
        }

        public WeakReference<IObserver<Notification>> ObserverRef { get; }

        /// <summary>
        /// Returns false whenever either target has been collected.
        /// </summary>
        public bool Equals(WeakReference<IObserver<Notification>>? wref) => 
            ObserverRef != null
            && ObserverRef.TryGetTarget(out var thisObserver) && wref != null && wref.TryGetTarget(out var otherObserver)
            && ReferenceEquals(thisObserver, otherObserver) && thisObserver != null;
    }
}
