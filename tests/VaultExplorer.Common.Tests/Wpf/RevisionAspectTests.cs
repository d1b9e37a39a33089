/*
 * Checks that a revision aspect view model sends notifications to the details frame wrapped in its
 * ParentWindow, finds an item's folder in the vault it is given, and hands its popup that frame as
 * the transmitter. The nested Aspect class exposes the base class's protected members, and the
 * nested Popup stub records what it is shown. The single test runs in order: notify, folder
 * lookup, then the popup through a swapped factory. It ends by reading the selection that
 * ItemPopupServiceHelper holds.
 */
using System.Collections.Generic;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Wpf.Classes.Entities;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>Job 6: a revision aspect reaches its details frame through the ExternalRevisionDetailsFrame
    /// the host hands it; its popup publishes the selection to ItemPopupServiceHelper.</summary>
    public class RevisionAspectTests
    {
        /// <summary>
        /// Wraps protected members of the base class so the test can call them directly.
        /// </summary>
        private sealed class Aspect : RevisionAspectViewModelBase
        {
            public void Notify(object n) => NotificationTransmiter.TransmitToManager(n);
            public IULB_Folder Folder(InterfaceListDxp items, IULB_ItemRevision revision, IEDMS_Vault vault) => GetItemsFolder(items, revision, vault);
            /// <summary>
            /// Passes a fixed point, a new popup from the factory, the aspect's own Vault and the
            /// given items, with null for the revisions.
            /// </summary>
            public void Popup(IInterfaceList items) => ShowPopupExCore(new System.Windows.Point(10, 20), CreateNewPopup(), null, Vault, null, items, null, false, null);
        }

        private sealed class Popup : IEDesignData_VaultAspectItemsPopup
        {
            /// <summary>
            /// Holds each transmitter passed to ShowPopupEx, so the test can see which object the
            /// aspect handed over.
            /// </summary>
            public readonly List<object> Shown = new List<object>();
            public void AddNavigateToMenuItem(string argCaption) { }
            public void ShowPopupEx(int argX, int argY, INotificationTransmiter argTransmitter, object argExportDataProvider, IEDMS_Vault argVault, IULB_Folder argFolder,
                IInterfaceList argItems, IInterfaceList argRevisions, bool argIsFolderView, bool argAllowEditing, bool argAllowPlace, bool argIsSimpleMode, string argContentTypeFilter)
                => Shown.Add(argTransmitter);
            public void CreateAndEditItem(IEDMS_Vault argVault, IULB_Folder argFolder, string argContentTypeGUID, object argFolderDetailsFrame) { }
        }

        [Fact]
        public void TheAspectTalksToTheFrameItsParentWindowHolds()
        {
            var host = new TestHost();
            var frame = new RevisionDetailsFrame();
            var received = new List<object>();
            frame.OnTransmitToManager += (s, e) => received.Add(e.Notification);
            // The aspect reaches the frame only through this wrapper, which pairs the frame with a
            // released-item form.
            var aspect = new Aspect { ParentWindow = new ExternalRevisionDetailsFrame(frame, new ReleasedItemForm()) };

            aspect.Notify("selection changed");
            Assert.Equal(new object[] { "selection changed" }, received);

            // The folder is looked up in the vault the caller names, not the aspect's own (unset) one.
            var items = new InterfaceListDxp();
            items.Add(host.Resistor);
            // The null-conditional makes a missing folder fail the equality check instead of
            // throwing.
            Assert.Equal(host.Resistors.GUID, aspect.Folder(items, host.ResistorRevision, host.Vault)?.GetGUID());

            // The popup gets the frame as transmitter; the selection is published without duplicates.
            var popup = new Popup();
            // Set before Popup runs, so CreateNewPopup returns the recording stub.
            EDP.Utils.VaultAspectItemsPopupFactory = () => popup;
            // Adds the resistor a second time, so the list holds a duplicate that the published
            // selection must not repeat.
            items.Add(host.Resistor);
            aspect.Popup(items);
            Assert.Equal(new object[] { frame }, popup.Shown);
            Assert.Equal(new IULB_Item[] { host.Resistor }, ItemPopupServiceHelper.SelectedItems);
            // No revisions were passed to the popup, so none are published.
            Assert.Empty(ItemPopupServiceHelper.SelectedRevisions);
        }
    }
}
