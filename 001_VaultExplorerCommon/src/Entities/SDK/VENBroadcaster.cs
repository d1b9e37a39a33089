/*
 * Receives notifications from automation callers and forwards only those supporting
 * IVEN_AddFolderListToForceRefresh into the .NET NotificationManager; any other notification is
 * ignored. For that kind, a vault must be present and the notification's own AddFoldersToList must
 * return true. Only then is a matching AddFolderListToForceRefresh notification created, given the
 * original instance and sent.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.NotificationEntities;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VENBroadcaster : SupportService, IVEN_Broadcaster
    {

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "VEN_Broadcaster";
        }

        #region "IVEN_Broadcaster"

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DispId(3496)]
        public void BroadcastNotification(object argNotification)
        {
            if (Helpers.Supports(argNotification, typeof(IVEN_AddFolderListToForceRefresh)))
            {
                Logger.Debug("VENBroadcaster:  TransmitToManager IVEN_AddFolderListToForceRefresh");
                IVEN_AddFolderListToForceRefresh iVEN_AddFolderListToForceRefresh = argNotification as IVEN_AddFolderListToForceRefresh;
                // The as cast is checked again after the Supports test, and a notification without
                // a vault is dropped here.
                if (iVEN_AddFolderListToForceRefresh != null && IVaultExplorerNotificationHelper.GetVault(iVEN_AddFolderListToForceRefresh) != null)
                {
                    ADWideStrings adWideStrings = new ADWideStrings();
                    // A false return stops the broadcast, so nothing is sent.
                    if(iVEN_AddFolderListToForceRefresh.AddFoldersToList(adWideStrings))
                    {

                        NotificationAddFolderListToForceRefresh nf = NotificationManager.Instance.CreateNotification(NotificationTypes.AddFolderListToForceRefresh) as NotificationAddFolderListToForceRefresh;
                        // The original notification is attached unchanged as IVEN_Instance before
                        // the singleton manager sends the new one.
                        nf.IVEN_Instance = iVEN_AddFolderListToForceRefresh;
                        NotificationManager.Instance.SendNotification(nf);
                    }
                }
            }
        }

        #endregion

    }
}
