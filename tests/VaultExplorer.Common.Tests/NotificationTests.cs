/*
 * Tests the notification manager that sends notifications to subscribed observers, and two paths
 * into it. The host's broadcaster turns host notifications into the manager's own.
 * DelphiNotificationManager routes notifications between the folder and revision detail panes and
 * raises typed events. The tests check one delivery per observer however often it subscribes, and
 * that a FolderLoaded notification without its vault part arrives as an error. They also check
 * which pane and which event each pane notification reaches.
 */
using System;
using System.Collections.Generic;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Entities.SDK.Notifications;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.NotificationEntities;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// Puts notifications and error payloads into one list in arrival order, so both kinds can
        /// be compared as one sequence. The cast in OnError assumes each error is a
        /// NotificationException.
        /// </summary>
        private sealed class ErrorObserver : IObserver<Notification>
        {
            public readonly List<object> Seen = new List<object>();
            public void OnNext(Notification value) => Seen.Add(value);
            public readonly List<Type> Errors = new List<Type>();
            public void OnError(Exception error) { Errors.Add(error.GetType()); Seen.Add(((NotificationException)error).CustomData); }
            public void OnCompleted() { }
        }

        [Fact]
        public void ObserverReceivesNotificationsOnceUntilItUnsubscribes()
        {
            var observer = new NotificationObserver();
            var received = new List<Notification>();
            observer.OnNotificationReceive += (s, n) => received.Add(n);
            var subscription = NotificationManager.Instance.Subscribe(observer);
            // Subscribing the same observer twice still gives one delivery per send.
            NotificationManager.Instance.Subscribe(observer);

            var sent = NotificationManager.Instance.CreateNotification(NotificationTypes.FolderLoaded);
            NotificationManager.Instance.SendNotification(sent);
            // Disposing the first subscription removes the observer, so the second send reaches
            // nobody even though the other subscription was never disposed.
            subscription.Dispose();
            NotificationManager.Instance.SendNotification(sent);
            // Disposing the second of two subscriptions removes the observer too.
            NotificationManager.Instance.Subscribe(observer);
            NotificationManager.Instance.Subscribe(observer).Dispose();
            NotificationManager.Instance.SendNotification(sent);

            Assert.Same(sent, Assert.Single(received));
            GC.KeepAlive(observer); // the manager holds observers weakly
        }

        [Fact]
        public void FolderLoadedWithoutVaultPartGoesToOnError()
        {
            var observer = new ErrorObserver();
            using (NotificationManager.Instance.Subscribe(observer))
            {
                // Built directly, so it has no vault part. The notification from
                // CreateNotification has one.
                var bare = new Notification { Type = NotificationTypes.FolderLoaded };
                var accepted = NotificationManager.Instance.CreateNotification(NotificationTypes.FolderLoaded);
                var refresh = NotificationManager.Instance.CreateNotification(NotificationTypes.AddFolderListToForceRefresh);
                refresh.VaultNotification = null;
                NotificationManager.Instance.SendNotification(bare);
                NotificationManager.Instance.SendNotification(refresh);
                NotificationManager.Instance.SendNotification(accepted);
                // Only a FolderLoaded notification needs the vault part; the rejected one arrives
                // wrapped in a NotificationException.
                Assert.Equal(new object[] { bare, refresh, accepted }, observer.Seen);
                Assert.Equal(new[] { typeof(NotificationException) }, observer.Errors);
            }
        }

        [Fact]
        public void HostBroadcastOfForceRefreshReachesObserversWithItsFolderList()
        {
            var host = new TestHost();
            var observer = new NotificationObserver();
            var received = new List<Notification>();
            observer.OnNotificationReceive += (s, n) => received.Add(n);
            using (NotificationManager.Instance.Subscribe(observer))
            {
                var broadcaster = new VENBroadcaster();
                // Only the last broadcast carries both folders and a vault. The one with a folder
                // but no vault, the one with a vault but no folders, and the EmptyView reach no
                // observer, as the single received notification shows.
                broadcaster.BroadcastNotification(new AddFolderListToForceRefreshNotification(host.Resistors.GUID));
                broadcaster.BroadcastNotification(new AddFolderListToForceRefreshNotification { Vault = host.Vault });
                broadcaster.BroadcastNotification(new EmptyView { Vault = host.Vault });
                broadcaster.BroadcastNotification(new AddFolderListToForceRefreshNotification(host.Resistors.GUID, host.Components.GUID) { Vault = host.Vault });
            }

            GC.KeepAlive(observer); // the manager holds observers weakly
            var refresh = Assert.IsType<NotificationAddFolderListToForceRefresh>(Assert.Single(received));
            // The observer asks again with a list of its own (the host's list type, not the library's).
            var folders = new WideStrings();
            // AddFoldersToList returns true and appends the folders in the order the notification
            // was given them.
            Assert.True(refresh.IVEN_Instance.AddFoldersToList(folders));
            Assert.Equal(new[] { host.Resistors.GUID, host.Components.GUID }, folders);
        }

        [Fact]
        public void PaneNotificationsAreRoutedByTheInterfacesTheySupport()
        {
            var host = new TestHost();
            var folderPane = new FolderDetailsFrame();
            var revisionPane = new RevisionDetailsFrame();
            // The manager links the two panes. A pane's TransmitToManager sends a notification in,
            // and the manager passes it on through the panes' OnTransmitToSubscribers and its own
            // typed events.
            var manager = new DelphiNotificationManager(folderPane, revisionPane);
            var toFolderPane = new List<object>();
            var toRevisionPane = new List<object>();
            var events = new List<object>();
            folderPane.OnTransmitToSubscribers += (s, e) => toFolderPane.Add(e.Notification);
            revisionPane.OnTransmitToSubscribers += (s, e) => toRevisionPane.Add(e.Notification);
            // The page count given as CurrentPageItemsCount arrives on the event as
            // CurrentPageAmountItems.
            manager.OnPageChange += (s, e) => events.Add($"page {e.CurrentPage}: {e.CurrentPageAmountItems} of {e.TotalItemsCount}");
            manager.OnEmptyView += (s, e) => events.Add("empty");
            manager.OnFolderItemsSelection += (s, e) => events.Add(e.SelectedItem.GetItem());
            manager.OnFolderItemRevisionPlace += (s, e) => events.Add(e.ItemRevisionPlace.Internal_GetRevision());
            manager.OnAddFolderListToForceRefresh += (s, e) => events.Add(e.SelectedItem);
            var observer = new NotificationObserver();
            var loadedFolders = new List<Notification>();
            observer.OnNotificationReceive += (s, n) => loadedFolders.Add(n);

            // Of these notifications, only the selection also reaches NotificationManager
            // observers, as one notification whose vault part carries its vault, item, revision
            // and parameters.
            var selection = new ItemSelectionChanged { Vault = host.Vault, Item = host.Resistor, Revision = host.ResistorRevision, Parameters = "row=1" };
            var action = new RevisionVaultAction { Action = 3 };
            var empty = new EmptyView();
            var place = new ItemRevisionPlace { Item = host.Resistor, Revision = host.ResistorRevision };
            var refresh = new AddFolderListToForceRefreshNotification(host.Resistors.GUID);
            using (NotificationManager.Instance.Subscribe(observer))
            {
                folderPane.TransmitToManager(new FolderItemsLoaded { CurrentPage = 2, CurrentPageItemsCount = 25, TotalItemsCount = 60 });
                folderPane.TransmitToManager(selection);
                revisionPane.TransmitToManager(action);
                folderPane.TransmitToManager(empty);
                folderPane.TransmitToManager(place);
                revisionPane.TransmitToManager(refresh);
            }

            GC.KeepAlive(observer); // the manager holds observers weakly
            // FolderItemsLoaded only raises OnPageChange and reaches neither pane. The selection
            // reaches the folder pane but not the revision pane. The revision action raises no
            // event, and the rest reach both panes and their matching events.
            Assert.Equal(new object[] { "page 2: 25 of 60", host.Resistor, "empty", host.ResistorRevision, refresh }, events);
            Assert.Equal(new object[] { selection, action, empty, place, refresh }, toFolderPane);
            Assert.Equal(new object[] { action, empty, place, refresh }, toRevisionPane);
            var loaded = Assert.Single(loadedFolders).VaultNotification;
            Assert.Equal(new object[] { host.Vault, host.Resistor, host.ResistorRevision, "row=1" },
                new object[] { loaded.Vault, loaded.Item, loaded.Revision, loaded.Parameters });
        }
    }
}
