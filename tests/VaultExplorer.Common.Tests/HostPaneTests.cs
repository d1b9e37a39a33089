/*
 * Covers how the pane wrappers answer the host. The folder pane raises its events to get the
 * plug-in's selection and browse options, then answers from the properties the handlers set. The
 * released-item form factory reads the forms the host's design-data module registers. The revision
 * pane passes SetState to the frame's override and turns ShowAspect into an event.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class HostPaneTests
    {
        /// <summary>
        /// Records the arguments SetStateImpl receives, so the test can check that SetState passes
        /// them through unchanged.
        /// </summary>
        private sealed class KeepingRevisionFrame : RevisionDetailsFrame
        {
            public object[] State;
            public override void SetStateImpl(object argVault, object argItem, object argRevision, object argSavedState) =>
                State = new[] { argVault, argItem, argRevision, argSavedState };
        }

        [Fact]
        public void FolderPaneAnswersTheHostFromThePlugInsSelection()
        {
            var host = new TestHost();
            var frame = new FolderDetailsFrame();
            var selected = new InterfaceListDxp();
            selected.Add(host.Resistor);
            // Each handler fills the property the pane reads once the event returns.
            frame.OnGetSelectedItem += (s, e) => frame.SelectedItem = selected.First();
            frame.OnGetSelectedItems += (s, e) => frame.SelectedItems = selected;
            frame.OnGetBrowseData += (s, e) => frame.BrowseItemsOptionSet = new TBrowseItemsOptionSet(TBrowseItemsOption.BIO_Files);

            // The pane is reached through the external form's internal accessor, cast to the
            // host-facing interface.
            var pane = (IFolderDetailsFrame)new ExternalFormComponentFolderDetails(new UserControl()) { FolderDetailsFrame = frame }.Internal_GetFolderDetailsFrame();
            pane.SetCurrentFolder(host.Resistors);

            Assert.Same(host.Resistor, pane.Internal_GetCurrentItem());
            Assert.Same(selected, pane.Internal_GetCurrentItems());
            // No revision handler is attached, so the pane returns null.
            Assert.Null(pane.Internal_GetCurrentRevision());
            Assert.Same(host.Resistors, pane.Internal_GetCurrentFolder());
            // BIO_Files alone gives the mask 1.
            Assert.Equal(1, pane.Internal_GetBrowseItemsOption().GetMask());
        }

        [Fact]
        public void ReleasedItemFormsComeFromTheHostsDesignDataModule()
        {
            var host = new TestHost();
            // Registers a form builder for the default form type only. It returns a marker and the
            // vault it was given.
            host.Host.DesignData.ReleasedItemForms[TReleasedItemFormType.eReleasedItemForm_Default] = vault => new List<object> { "form", vault };
            var frame = new FolderDetailsFrame();
            // The frame also exposes a factory that answers the same way.
            var factory = (IReleasedItemFormFactory)((IReleasedItemForm_ModalAction_FactoriesAccessible)frame).Internal_GetReleasedItemFormFactory();

            Assert.Equal(new List<object> { "form", host.Vault }, frame.Internal_CreateReleasedItemForm(0, host.Vault));
            Assert.Equal(new List<object> { "form", host.Vault }, factory.Internal_CreateReleasedItemForm(0, host.Vault));
            // Type 7 has no registered builder, so the factory returns null.
            Assert.Null(factory.Internal_CreateReleasedItemForm(7, host.Vault));
        }

        [Fact]
        public void RevisionPaneTurnsHostCallsIntoEventsAndOverrides()
        {
            var host = new TestHost();
            var frame = new KeepingRevisionFrame();
            var holder = new ExternalFormComponentRevisionDetails(new UserControl()) { RevisionDetailsFrame = frame };
            var shown = new List<string>();
            // ShowAspect on the pane raises this event with the aspect name.
            frame.OnShowAspect += (s, e) => shown.Add(e.AspectName);

            var pane = (IRevisionDetailsFrame)holder.Internal_GetRevisionDetailsFrame();
            pane.SetState(host.Vault, host.Resistor, host.ResistorRevision, "saved");
            pane.ShowAspect("Lifecycle");

            Assert.Equal(new object[] { host.Vault, host.Resistor, host.ResistorRevision, "saved" }, frame.State);
            Assert.Equal(new[] { "Lifecycle" }, shown);
            // An aspect without its own summary gives an empty string, and it counts as visible.
            Assert.Equal(string.Empty, pane.GetAspectFrameSummaryString("Lifecycle"));
            Assert.True(pane.IsAspectVisible("Lifecycle"));
        }
    }
}
