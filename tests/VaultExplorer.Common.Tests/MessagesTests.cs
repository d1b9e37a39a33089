/*
 * Exercises smaller common services against a fresh test host. It checks vault operation results,
 * the logger's lines in the host log, and the extended message box. It also covers the wait cursor
 * and path-too-long guard of the user-interaction service, the operation tracker's per-operation
 * steps, and feature analytics. The message box is modal, so that test starts a WinForms timer
 * first; its tick finds the open form, reads and closes it, letting the blocking call return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Services;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class MessagesTests
    {
        /// <summary>
        /// Wraps one item-and-folder pair in a move record list and returns the raw async result,
        /// so callers can check it with HandleFirstEditResult or cast it for HandleVaultResult.
        /// </summary>
        private static IEDM_AsyncBasicResult Move(TestHost host, string itemGuid, string folderGuid)
        {
            var move = host.Vault.CreateMoveRecord();
            move.SetGUID(itemGuid);
            move.SetParentGUID(folderGuid);
            var records = new InterfaceList();
            records.Add(move);
            return host.Vault.MoveObjects(records, TEDM_ObjectClass.EDM_OC_ULB_Item, new TEDMS_VaultFlagSet(), null, null);
        }

        // A failure that is not silent goes on to EDMS.ShowError, the vendor's WPF message box,
        // which does not run here.
        [Fact]
        public void VaultResultsAreCheckedForSuccess()
        {
            var host = new TestHost();
            // A real move is reported as success, and the item's folder afterwards confirms that
            // the request reached the vault.
            Assert.True(EDMS.HandleFirstEditResult(Move(host, host.Resistor.GUID, host.Components.GUID), "Move"));
            Assert.Equal(host.Components.GUID, host.Resistor.FolderGUID);

            // With silentMode a failure only returns false and shows nothing. Both an item the
            // vault does not know and a null result count as failures.
            Assert.False(EDMS.HandleVaultResult((IEDM_AsyncResult)Move(host, "NO-SUCH-ITEM", host.Components.GUID), "Move", silentMode: true));
            Assert.False(EDMS.HandleVaultResult((IEDM_AsyncResult)null, "Move", silentMode: true));
        }

        [Fact]
        public void LoggerWritesToTheHostsVaultExplorerLog()
        {
            var host = new TestHost();
            Logger.Initialize();
            Logger.Debug("page {0} of {1}", 2, 5);
            Logger.Warn(new IOException("disk full"), "while saving");

            // Debug formats its arguments, so "page {0} of {1}" with 2 and 5 gives "page 2 of 5".
            // Warn writes its text as one entry and the exception as a separate third entry that
            // starts with the exception's type and message.
            Assert.Equal(new[] { "Debug VaultExplorer: page 2 of 5", "Warn VaultExplorer: while saving" }, host.Host.Log.GetRange(0, 2));
            Assert.StartsWith("Warn VaultExplorer: System.IO.IOException: disk full", host.Host.Log[2]);
        }

        [Fact]
        public void ExtendedMessageShowsTheErrorsUnderTheMessage()
        {
            string title = null, text = null;
            // The interval is in milliseconds. The tick runs on the message loop the modal box
            // pumps, so it fires while ShowExtendedMessage is still blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    // Stopped before the box closes so that a later tick cannot find and close
                    // some other form.
                    timer.Stop();
                    // Mono's message box keeps its text in this field.
                    title = box.Text;
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                    break;
                }
            };
            timer.Start();

            // The first error already ends in a newline. The expected text puts one newline after
            // the message and none extra after that error.
            MessageManager.Instance.ShowExtendedMessage("Move Folder Errors", "Could not move:", new List<string> { "A: locked" + Environment.NewLine, "B: denied" });

            Assert.Equal("Move Folder Errors", title);
            Assert.Equal($"Could not move:{Environment.NewLine}A: locked{Environment.NewLine}B: denied", text);
        }

        [Fact]
        public void UserInteractionKeepsTheWaitCursorAcrossNestedBlocksAndCatchesOnlyPathTooLong()
        {
            var ui = TestHost.Services.TryResolve<IUserInteractionService>();
            var before = Cursor.Current;
            // Nested blocks: leaving the inner one must not restore the cursor while the outer one
            // is open. Leaving the outer one restores whatever cursor was current before.
            using (ui.DeclareWaitBlock())
            {
                using (ui.DeclareWaitBlock()) { }
                Assert.Same(Cursors.WaitCursor, Cursor.Current);
            }
            Assert.Same(before, Cursor.Current);

            // Only PathTooLongException is caught, turning the result into false. Any other
            // IOException reaches the caller, and a run that throws nothing returns true.
            Assert.False(ui.InvokedWithoutPathTooLongException(() => throw new PathTooLongException(), showError: false));
            Assert.True(ui.InvokedWithoutPathTooLongException(() => { }, showError: false));
            Assert.Throws<IOException>(() => ui.InvokedWithoutPathTooLongException(() => throw new IOException(), showError: false));
        }

        [Fact]
        public void OperationStepsAreKeptPerRunningOperation()
        {
            // The tracker is shared static state, so the test stops every operation it starts and
            // leaves nothing running for other tests.
            var tracker = OperationTrackerService.Current;
            const string op = OperationTrackerService.RefreshVaultOperation;
            Assert.True(tracker.TrackOperationStart(op));
            // Starting an operation that is already running returns false and changes nothing.
            Assert.False(tracker.TrackOperationStart(op));
            tracker.SetOperationStep(op, new OperationStep("folders", 3));
            // A step with the same name replaces the earlier one, so reading "folders" gives 4,
            // not 3.
            tracker.SetOperationStep(op, new OperationStep("folders", 4));

            Assert.Equal(4, tracker.GetOperationStep(op, "folders").Result);
            // Steps can be set only on an operation that is running.
            Assert.False(tracker.SetOperationStep("NotRunning", new OperationStep("folders", 1)));
            Assert.True(tracker.TrackOperationStart(OperationTrackerService.VaultInitializationOperation));
            tracker.TrackOperationStop(op);
            Assert.False(tracker.IsOperationExecuting(op));
            // Stopping an operation also drops its steps, so the read returns null.
            Assert.Null(tracker.GetOperationStep(op, "folders"));
            // Stopping one operation leaves another that is still running the current one.
            Assert.True(tracker.SetOperationStep(tracker.CurrentOperation, new OperationStep("vaults", 1)));
            tracker.TrackOperationStop(OperationTrackerService.VaultInitializationOperation);
        }

        [Fact]
        public void FeatureUsageReachesTheHostsAnalyticsWhileEnabled()
        {
            var host = new TestHost();
            AnalyticsMonitorService.TrackFeatureStartAnalytic("Export");
            AnalyticsMonitorService.TrackFeatureValueAnalytic("Rows", 42);
            // Turning analytics off on the host stops later calls from being recorded. Only the
            // two earlier calls appear, formatted as their kind followed by the name and, for a
            // value, "=" and the number.
            host.Host.AnalyticsEnabled = false;
            AnalyticsMonitorService.TrackFeatureAnalytic("Hidden");

            Assert.Equal(new[] { "Start Export", "Value Rows=42" }, host.Host.Tracked);
        }
    }
}
