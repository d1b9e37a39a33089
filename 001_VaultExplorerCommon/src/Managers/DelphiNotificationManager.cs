/*
 * Routes notifications raised by a folder-details frame and a revision-details frame to the right
 * frame and to .NET events. Both frames forward through OnTransmitToManager into
 * ProcessNotification, which runs under one lock, so notifications are handled one at a time. Each
 * notification is matched against an SDK interface via Helpers.Supports or against a .NET
 * notification class. Items-loaded notifications become paging events, and selection changes are
 * republished as a folder-loaded notification and raised as a selection event. Most others are
 * passed back to both frames before the empty-view or revision-place events fire.
 */
using System;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.NotificationEntities;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Entities.SDK.Notifications;

namespace VaultExplorer.Common.Managers
{
    public class DelphiNotificationManager
    {
        public FolderDetailsFrame FolderDetailsFrame { get; set; }
        public RevisionDetailsFrame RevisionDetailsFrame { get; set; }

        /// <summary>
        /// Every event below is raised while the processing lock is held, so handlers run on the
        /// notifying thread one at a time.
        /// </summary>
        public event EventHandler<PagingEventArgs> OnPageChange;
        public event EventHandler OnEmptyView;
        public event EventHandler<FolderItemsSelectionEventArgs> OnFolderItemsSelection;
        public event EventHandler<FolderItemRevisionPlaceEventArgs> OnFolderItemRevisionPlace;
        public event EventHandler<AddFolderListToForceRefreshEventArgs> OnAddFolderListToForceRefresh;

        /// <summary>
        /// Republishes a selection as a FolderLoaded notification through the NotificationManager
        /// singleton, copying item, vault, revision, context and parameters. A null argument
        /// throws.
        /// </summary>
        private static void ProcessItemsSelectionChange(IVEN_Folder_ItemsSelectionChanged selectedItem)
        {
            Notification notification = NotificationManager.Instance.CreateNotification(NotificationTypes.FolderLoaded);

            notification.VaultNotification.Item = selectedItem.GetItem();
            notification.VaultNotification.Vault = selectedItem.GetVault();
            notification.VaultNotification.Revision = selectedItem.GetRevision();
            notification.VaultNotification.Context = selectedItem.GetContext();
            notification.VaultNotification.Parameters = selectedItem.GetParameters();

            NotificationManager.Instance.SendNotification(notification);
        }

        /// <param name="folderDetailsFrame">A FolderDetailsFrame.</param>
        /// <param name="revisionDetailsFrame">A RevisionDetailsFrame.</param>
        public DelphiNotificationManager(FolderDetailsFrame folderDetailsFrame, RevisionDetailsFrame revisionDetailsFrame)
        {
            // Both frames must be non-null, because their OnTransmitToManager events are
            // subscribed here and both frames are used later by ProcessNotification.
            FolderDetailsFrame = folderDetailsFrame;
            RevisionDetailsFrame = revisionDetailsFrame;

            revisionDetailsFrame.OnTransmitToManager += RevisionDetailsFrame_OnTransmitToManager;
            folderDetailsFrame.OnTransmitToManager += FolderDetailsFrame_OnTransmitToManager;

        }

        /// <summary>
        /// Both frame handlers forward unchanged, so the source frame does not affect routing.
        /// </summary>
        private void FolderDetailsFrame_OnTransmitToManager(object sender, TransmitToSubscribersEventArg e)
        {
            ProcessNotification(e.Notification);
        }

        private void RevisionDetailsFrame_OnTransmitToManager(object sender, TransmitToSubscribersEventArg e)
        {
            ProcessNotification(e.Notification);
        }

        /// <summary>
        /// Serializes ProcessNotification per manager instance.
        /// </summary>
        private readonly object lockerProcessNotification = new object();

        public void ProcessNotification(object argNotification)
        {
            lock (lockerProcessNotification)
            {
                // This branch does not return: a force-refresh notification continues through the
                // checks below and is also handed to the frames.
                if (Helpers.Supports(argNotification, typeof(IVEN_AddFolderListToForceRefresh)) || argNotification is AddFolderListToForceRefreshNotification)
                {
                    Logger.Debug("FolderDetailsFrame:  TransmitToManager IVEN_AddFolderListToForceRefresh");
                    if (OnAddFolderListToForceRefresh != null)
                    {
                        AddFolderListToForceRefreshEventArgs eventArgs = new AddFolderListToForceRefreshEventArgs();
                        // If the object does not implement the interface, the as-cast leaves
                        // SelectedItem null.
                        eventArgs.SelectedItem = argNotification as IVEN_AddFolderListToForceRefresh;
                        OnAddFolderListToForceRefresh(this, eventArgs);
                    }
                }

                if (Helpers.Supports(argNotification, typeof(IVEN_Folder_ItemsLoaded)) || argNotification is FolderItemsLoaded)
                {
                    // Logs at debug level any exception thrown while reading the current page,
                    // before the reads below.
                    IsItemsLoadedDotNet(argNotification);
                    var itemsLoaded = argNotification as IVEN_Folder_ItemsLoaded;

                    if (OnPageChange != null)
                    {
                        PagingEventArgs eventArgs = new PagingEventArgs
                        {
                            CurrentPage = itemsLoaded.GetCurrentPage(),
                            CurrentPageAmountItems = itemsLoaded.GetCurrentPageItemsCount(),
                            TotalItemsCount = itemsLoaded.GetTotalItemsCount()
                        };
                        Logger.Debug("FolderDetailsFrame:  IVEN_Folder_ItemsLoaded CurrentPage = {0}, CurrentPage amount = {1}, Total amount = {2} ",
                            itemsLoaded.GetCurrentPage(), itemsLoaded.GetCurrentPageItemsCount(), itemsLoaded.GetTotalItemsCount());
                        OnPageChange(this, eventArgs);
                    }

                    // Returns before any frame sees the notification, so items-loaded
                    // notifications reach subscribers only through OnPageChange and are dropped
                    // when no handler is attached.
                    return;
                }

                // Every notification past this point goes to the folder frame first, whatever its
                // type.
                FolderDetailsFrame.TransmitToSubscribers(argNotification);

                // Vault actions also go to the revision frame and stop here, so they raise no
                // event.
                if (Helpers.Supports(argNotification, typeof(IVEN_Revision_VaultAction)) || argNotification is RevisionVaultAction)
                {
                    RevisionDetailsFrame.TransmitToSubscribers(argNotification);
                    return;
                }


                // Computed once and used by both checks below.
                var isSelectionChanged = Helpers.Supports(argNotification, typeof(IVEN_Folder_ItemsSelectionChanged)) ||
                                         argNotification is ItemSelectionChanged;
                // Selection changes are kept from the revision frame; every other remaining
                // notification is passed to it before the event dispatch.
                if (!isSelectionChanged)
                {
                    RevisionDetailsFrame.TransmitToSubscribers(argNotification);
                }

                if (isSelectionChanged)
                {
                    IsItemSelectionDotNet(argNotification);
                    var itemsSelectionChanged = argNotification as IVEN_Folder_ItemsSelectionChanged;

                    // The selection is republished before the event fires, so NotificationManager
                    // listeners learn of it before this manager's subscribers do.
                    ProcessItemsSelectionChange(itemsSelectionChanged);

                    if (OnFolderItemsSelection != null)
                    {
                        var eventArgs = new FolderItemsSelectionEventArgs
                        {
                            SelectedItem = itemsSelectionChanged
                        };
                        OnFolderItemsSelection(this, eventArgs);
                    }
                }
                else
                {
                    // Refresh and navigation-waypoint notifications are only logged, since they
                    // have already reached both frames above.
                    if (Helpers.Supports(argNotification, typeof(IVEN_Folder_Refresh)))
                    {
                        Logger.Debug("FolderDetailsFrame:  TransmitToManager IVEN_Folder_Refresh  not implemented");
                    }
                    else if (Helpers.Supports(argNotification, typeof(IVEN_Folder_EmptyView)) || argNotification is EmptyView)
                    {
                        Logger.Debug("FolderDetailsFrame:  TransmitToManager IVEN_Folder_EmptyView");
                        if (OnEmptyView != null)
                        {
                            OnEmptyView(this, EventArgs.Empty);
                        }
                    }
                    else if (Helpers.Supports(argNotification, typeof(IVEN_AddNavigationWayPoint)))
                    {
                        Logger.Debug("FolderDetailsFrame:  TransmitToManager IVEN_AddNavigationWayPoint  not implemented");
                    }
                    else if (Helpers.Supports(argNotification, typeof(IVEN_Folder_ItemRevisionPlace)) || argNotification is ItemRevisionPlace)
                    {
                        Logger.Debug("FolderDetailsFrame:  TransmitToManager IVEN_Folder_ItemRevisionPlace");
                        var notification = argNotification as IVEN_Folder_ItemRevisionPlace;

                        if (OnFolderItemRevisionPlace != null)
                        {
                            var eventArgs = new FolderItemRevisionPlaceEventArgs
                            {
                                ItemRevisionPlace = notification
                            };
                            OnFolderItemRevisionPlace(this, eventArgs);
                        }
                    }
                    else
                    {
                        // Anything unmatched is only logged, having already been handed to both
                        // frames.
                        Logger.Debug("FolderDetailsFrame:  TransmitToManager Uknown Notification NOT IMPLEMENTED");
                    }
                }
            }
        }

        /// <summary>
        /// Probes the notification by calling GetCurrentPage inside a try. It returns true when the
        /// call succeeds and false after logging the exception, and a null as-cast result also
        /// lands in the catch.
        /// </summary>
        private bool IsItemsLoadedDotNet(object argNotification)
        {
            try
            {
                (argNotification as IVEN_Folder_ItemsLoaded).GetCurrentPage();
                return true;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return false;
            }
        }

        /// <summary>
        /// The same probe for selection notifications, calling Internal_GetItem; a failure is
        /// logged at debug level and reported as false.
        /// </summary>
        private bool IsItemSelectionDotNet(object argNotification)
        {
            try
            {
                (argNotification as IVEN_Folder_ItemsSelectionChanged).Internal_GetItem();
                return true;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return false;
            }
        }
    }
}
