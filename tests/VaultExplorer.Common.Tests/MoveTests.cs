/*
 * Tests moving items and folders inside a vault. Item moves go through the move action the factory
 * builds, which asks the modal explorer registered on VaultManager for a target folder. It then
 * moves the items with their revisions, keeps the GUIDs it moved and reports failures in a message
 * box. MoveItemsInVault, which the action rests on, also sends a notification naming the target
 * folder to refresh. Folder moves go through ExecuteMoveNodes, which moves dragged tree nodes,
 * reports refused ones and calls back with those that moved. Reported captures the box each run
 * raises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK.Factories;
using VaultExplorer.Common.Entities.SDK.ModalActions;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.NotificationEntities;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>Moving items through the host's move action, and folders as the tree drags them.</summary>
    public class MoveTests
    {
        /// <summary>Runs the code and reads the message box it shows (caption: text), closing it as the user would.</summary>
        internal static string Reported(Action act)
        {
            string shown = null;
            // The interval is in milliseconds, and ticks run on the loop the modal box pumps. If
            // the form has no such field, ?. gives null and the result is just the caption and a
            // colon.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    shown = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
                    timer.Stop();
                    box.Close();
                    // Returning after the first open form means only one box is read and closed
                    // per tick.
                    return;
                }
            };
            timer.Start();
            // The timer is disposed even when act throws. If no box was shown, the method returns
            // null.
            try { act(); } finally { timer.Dispose(); }
            return shown;
        }

        /// <summary>
        /// Builds a host and registers a new modal explorer as the one VaultManager uses. It adds a
        /// second item with one revision in Resistors beside the host's resistor, and returns both
        /// items plus an empty Capacitors folder under Components as the move target.
        /// </summary>
        private static (TestHost, ModalVaultExplorer, Folder, InterfaceList) Setup()
        {
            var h = new TestHost();
            var explorer = new ModalVaultExplorer(h.Host);
            // VaultManager.Instance is shared, so each setup replaces the explorer that the action
            // will ask.
            VaultManager.Instance.ModalVaultExplorer = explorer;
            var second = h.Vault.AddItem("CMP-0002", h.Resistors, TestHost.ComponentContentType);
            h.Vault.AddRevision(second, "1");
            var items = new InterfaceList();
            items.Add(h.Resistor);
            items.Add(second);
            return (h, explorer, h.Vault.AddFolder("Capacitors", h.Components), items);
        }

        /// <summary>
        /// The tests rely on the factory returning a move action for these arguments, since the
        /// cast throws otherwise. Resistors is passed as the folder the items come from.
        /// </summary>
        private static ModalActionMoveItem Action(TestHost h, InterfaceList items) =>
            (ModalActionMoveItem)new ModalActionFactory().CreateFolderModalAction(0, h.Vault, h.Resistors.GUID, items);

        [Fact]
        public void The_move_action_moves_the_items_with_their_revisions_to_the_folder_the_user_picks()
        {
            var (h, explorer, capacitors, items) = Setup();
            var action = Action(h, items);
            // The pick answers only when the explorer opens on Resistors, so the test also checks
            // that the dialog starts in the items' folder.
            explorer.Pick = e => e.CurrentFolder == h.Resistors ? capacitors.GUID : null;

            Assert.True(action.Execute());

            Assert.Equal("*Move Item (2)", explorer.Caption);
            Assert.All(h.Vault.Items, i => Assert.Equal(capacitors.GUID, i.FolderGUID));
            Assert.All(h.Vault.Revisions, r => Assert.Equal(capacitors.GUID, r.FolderGUID));
            // The kept success GUIDs come back in the same order as the vault's items.
            var moved = (IWideStrings)action.Internal_GetSuccessGUIDs();
            Assert.Equal(h.Vault.Items.Select(i => i.GUID), Enumerable.Range(0, moved.GetCount()).Select(moved.GetItem));
        }

        [Fact]
        public void Cancelling_or_picking_the_same_folder_moves_nothing()
        {
            var (h, explorer, _, items) = Setup();
            var action = Action(h, items);

            // A null pick is a cancel and makes Execute return false. Picking the folder the items
            // already sit in returns true but moves nothing, so no success GUIDs are kept.
            explorer.Pick = e => null;
            Assert.False(action.Execute());
            explorer.Pick = e => h.Resistors.GUID;
            Assert.True(action.Execute());

            Assert.All(h.Vault.Items, i => Assert.Equal(h.Resistors.GUID, i.FolderGUID));
            Assert.Equal(0, ((IWideStrings)action.Internal_GetSuccessGUIDs()).GetCount());
        }

        [Fact]
        public void Items_that_could_not_be_moved_are_reported_one_per_line_after_the_others_moved()
        {
            var (h, explorer, capacitors, items) = Setup();
            // An item never added to the vault, so its move fails with "Item not found" and its
            // GUID.
            var ghost = new Item { HRID = "CMP-GHOST" };
            items.Add(ghost);
            var action = Action(h, items);
            explorer.Pick = e => capacitors.GUID;

            bool result = false;
            var shown = Reported(() => result = action.Execute());

            // A partial failure still counts as success. After the success sentence, the box lists
            // each failed item as its HRID, a colon and a newline, then its error and a blank
            // line.
            Assert.True(result);
            var nl = Environment.NewLine;
            Assert.Equal($"Move Item Errors: Successfully moved items. The following items could not be moved:{nl}CMP-GHOST:{nl}Item not found: {ghost.GUID}{nl}{nl}", shown);
            // Only the two real items reach the success list.
            Assert.Equal(2, ((IWideStrings)action.Internal_GetSuccessGUIDs()).GetCount());
        }

        [Fact]
        public void A_partly_failed_move_names_its_first_failure_and_refreshes_the_target_folder()
        {
            var (h, _, capacitors, items) = Setup();
            var ghost = new Item { HRID = "CMP-GHOST" };
            items.Add(ghost);
            var observer = new NotificationObserver();
            var refreshed = new WideStrings();
            // Each refresh notification is asked to fill a host string list. After the move, that
            // list should hold just the target folder.
            observer.OnNotificationReceive += (s, n) => (n as NotificationAddFolderListToForceRefresh)?.IVEN_Instance.AddFoldersToList(refreshed);
            IEDM_RecordResultList result;
            using (NotificationManager.Instance.Subscribe(observer))
            {
                result = VaultItemsMoveManager.MoveItemsInVault(items, capacitors.GUID, h.Vault);
            }

            GC.KeepAlive(observer); // the manager holds observers weakly
            // The first error index is 2, the ghost's position in the item list.
            Assert.Equal((2, $"Item not found: {ghost.GUID}"), (result.GetFirstErrorIndex(), result.GetFirstErrorMessage()));
            Assert.Equal(new[] { capacitors.GUID }, refreshed);
        }

        [Fact]
        public void When_no_item_could_be_moved_the_errors_are_still_reported()
        {
            var (h, explorer, capacitors, _) = Setup();
            var ghost = new Item { HRID = "CMP-GHOST" };
            var items = new InterfaceList();
            items.Add(ghost);
            var action = Action(h, items);
            explorer.Pick = e => capacitors.GUID;

            // Starting at true lets the assertion prove that Execute set it to false.
            bool result = true;
            var shown = Reported(() => result = action.Execute());

            Assert.False(result);
            var nl = Environment.NewLine;
            // With nothing moved, the success sentence is left out, but failures are listed the
            // same way.
            Assert.Equal($"Move Item Errors: The following items could not be moved:{nl}CMP-GHOST:{nl}Item not found: {ghost.GUID}{nl}{nl}", shown);
        }

        [Fact]
        public void Dragged_folders_move_under_the_target_and_the_ones_refused_are_reported()
        {
            var h = new TestHost();
            var other = h.Vault.AddFolder("Other");
            // Moving a folder named Resistors under Components must be refused because Components
            // already holds one, while Diodes has no clash.
            var clash = h.Vault.AddFolder("Resistors", other);
            var diodes = h.Vault.AddFolder("Diodes", other);
            var nodes = new List<ITreeNode> { new VaultFolderWrapper(clash), new VaultFolderWrapper(diodes) };
            IList<ITreeNode> movedNodes = null;
            string movedTo = null;

            // The callback receives the moved nodes and the target GUID. The box names each
            // refused folder with its reason under a question line.
            var shown = Reported(() => VaultItemsMoveManager.ExecuteMoveNodes(h.Components, nodes, h.Vault, "Hrid", (n, p) => (movedNodes, movedTo) = (n, p)));

            Assert.Equal(h.Components.GUID, diodes.ParentGUID);
            Assert.Equal(other.GUID, clash.ParentGUID);
            Assert.Equal(h.Components.GUID, movedTo);
            Assert.Same(nodes[1], movedNodes.Single());
            // The folder in the moved node's Tag also reports the new parent.
            Assert.Equal(h.Components.GUID, ((IULB_Folder)nodes[1].Tag).GetParentFolderGUID());
            var nl = Environment.NewLine;
            Assert.Equal($"Move Folder Errors: Some folders could not be moved.{nl}{nl}Check now?{nl}Resistors: A folder named 'Resistors' already exists there.{nl}", shown);
        }

        [Fact]
        public void A_dragged_node_without_a_folder_does_not_shift_the_results_onto_other_nodes()
        {
            var h = new TestHost();
            var other = h.Vault.AddFolder("Other");
            var clash = h.Vault.AddFolder("Resistors", other);
            var diodes = h.Vault.AddFolder("Diodes", other);
            // The first node has no folder in its Tag. Results must still pair with the right
            // nodes, so Diodes is reported moved and Resistors refused, not shifted by one place.
            var nodes = new List<ITreeNode> { new VaultFolderWrapper(other) { Tag = null }, new VaultFolderWrapper(clash), new VaultFolderWrapper(diodes) };
            IList<ITreeNode> movedNodes = null;

            var shown = Reported(() => VaultItemsMoveManager.ExecuteMoveNodes(h.Components, nodes, h.Vault, "Hrid", (n, p) => movedNodes = n));

            Assert.Same(nodes[2], movedNodes.Single());
            Assert.EndsWith($"{Environment.NewLine}Resistors: A folder named 'Resistors' already exists there.{Environment.NewLine}", shown);
        }
    }
}
