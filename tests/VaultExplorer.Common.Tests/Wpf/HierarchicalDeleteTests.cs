using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using HostStandIn;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Wpf.Classes;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>Job 8: who is offered "delete components", and the dialog's one button.</summary>
    public class HierarchicalDeleteTests
    {
        [Fact]
        public void OnlyAnAdminOnAVaultThatSupportsItGetsTheMenuItem_ForComponentsOnly()
        {
            var host = new TestHost();
            var items = new InterfaceListDxp();
            items.Add(host.Resistor);
            var helper = new HierarchicalDeleteHelper(host.Vault);

            // With a non-admin user and no feature on the vault, the item is withheld.
            Assert.False(helper.ShouldAddDeleteComponentsMenuItem(items));
            host.Vault.IsAdminUser = true;
            Assert.False(helper.ShouldAddDeleteComponentsMenuItem(items));
            host.Vault.Features.Add("HierarchicalDeleteSupport");
            // The item appears only once both admin rights and the feature are present, for a
            // selection of one component.
            Assert.True(helper.ShouldAddDeleteComponentsMenuItem(items));
            // An empty selection is refused even with both conditions met.
            Assert.False(helper.ShouldAddDeleteComponentsMenuItem(new InterfaceListDxp()));
            items.Add(host.Vault.AddItem("SCH-0001", host.Components, "SCHEMATIC"));
            // A schematic item next to the component makes the mixed selection fail, so the test
            // expects every selected item to be a component.
            Assert.False(helper.ShouldAddDeleteComponentsMenuItem(items));
        }

        [Fact]
        public void TheButtonCancelsWhileRunningAndClosesOnceFinished()
        {
            var model = new HierarchicDeleteViewModel();
            string raised = null;
            model.OnCancel += (s, e) => raised = "cancel";
            model.OnClose += (s, e) => raised = "close";

            model.Update(new TStatusOfHierarchicalDelete { Status = THierarchicalDeleteStatus.eHierarchicalDeleteDeletingItems });
            model.ButtonCommand.Execute(null);
            // While items are being deleted, the button raises OnCancel.
            Assert.Equal("cancel", raised);

            model.Update(new TStatusOfHierarchicalDelete { Status = THierarchicalDeleteStatus.eHierarchicalDeleteCanceled });
            model.ButtonCommand.Execute(null);
            // After a Canceled status, the same button raises OnClose instead.
            Assert.Equal("close", raised);
            // Each Update adds one message, in the order the statuses arrived.
            Assert.Equal(new[] { "Deleting items...", "Canceled" }, model.Messages);
        }
    }
}
