/*
 * Covers VaultHierarchicalDeleteManager against the test vault's service, using a client built
 * from the vault's service URL and session handle. The first test deletes one component. It checks
 * that the component's revisions go, that a symbol only it linked to goes too, and that a symbol
 * shared with another component stays. The second test targets a folder: its components go, and a
 * subfolder that still holds an item stays. Status polling and cancelling after completion are
 * checked too.
 */
using System.Collections.Generic;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>The server-side delete of components that HierarchicalDeleteManager starts and polls.</summary>
    public class HierarchicalDeleteTests
    {
        private const string SymbolType = "CB22DA24-E317-11DF-B822-12313F0024A2";

        [Fact]
        public void Deleting_a_component_takes_its_revisions_and_the_symbols_only_it_used()
        {
            var h = new TestHost();
            var symbols = h.Vault.AddFolder("Symbols");
            // "SYM-1" is linked only from the resistor's revision, so it is removed along with the
            // resistor.
            var own = h.Vault.AddRevision(h.Vault.AddItem("SYM-1", symbols, SymbolType), "1");
            // "SYM-2" is also linked from CMP-0002's revision below, so it must survive.
            var shared = h.Vault.AddRevision(h.Vault.AddItem("SYM-2", symbols, SymbolType), "1");
            var other = h.Vault.AddItem("CMP-0002", h.Resistors, TestHost.ComponentContentType);
            h.Vault.AddLink(h.ResistorRevision, own, "Symbol");
            h.Vault.AddLink(h.ResistorRevision, shared, "Symbol");
            h.Vault.AddLink(h.Vault.AddRevision(other, "1"), shared, "Symbol");
            // The client reaches the vault service through its URL and reuses the vault's session
            // handle.
            var client = new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(h.Vault)) { SessionID = h.Vault.GetSessionHandle() };
            var manager = new VaultHierarchicalDeleteManager(client);

            // StartHierarchicalDelete returns a task id, which the status and cancel calls take.
            var taskId = manager.StartHierarchicalDelete(new List<THierarchicalDeleteTarget> { new THierarchicalDeleteTarget { GUID = h.Resistor.GUID, Type = THierarchicalDeleteTargetType.tHDTT_Component } });

            // The task has already completed by the first poll.
            Assert.Equal(THierarchicalDeleteStatus.eHierarchicalDeleteCompleted, manager.StatusOfHierarchicalDelete(taskId).Status);
            // Only the shared symbol and the other component remain, in their original order.
            Assert.Equal(new[] { "SYM-2", "CMP-0002" }, h.Vault.Items.ConvertAll(i => i.HRID));
            Assert.DoesNotContain(h.ResistorRevision, h.Vault.Revisions);
            // Cancelling a task that has completed leaves its status Completed.
            manager.CancelHierarchicalDelete(taskId);
            Assert.Equal(THierarchicalDeleteStatus.eHierarchicalDeleteCompleted, manager.StatusOfHierarchicalDelete(taskId).Status);
        }

        [Fact]
        public void A_folder_target_loses_its_components_and_the_subfolders_left_empty()
        {
            var h = new TestHost();
            var drawings = h.Vault.AddFolder("Drawings", h.Components);
            var drawing = h.Vault.AddItem("DOC-1", drawings, "0C520D2A-E60C-11DF-B822-12313F0024A2");
            var client = new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(h.Vault)) { SessionID = h.Vault.GetSessionHandle() };

            // The target's Type is left unset, so the GUID is taken as a folder here.
            new VaultHierarchicalDeleteManager(client).StartHierarchicalDelete(new List<THierarchicalDeleteTarget> { new THierarchicalDeleteTarget { GUID = h.Components.GUID } });

            Assert.Equal(new[] { drawing }, h.Vault.Items);
            // Resistors lost its only item and is removed. Drawings still holds DOC-1 and stays,
            // as does the target folder itself.
            Assert.Equal(new[] { h.Components, drawings }, h.Vault.Folders);
        }
    }
}
