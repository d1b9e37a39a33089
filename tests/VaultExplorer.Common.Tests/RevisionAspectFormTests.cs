/*
 * Checks two revision-aspect base classes through small subclasses. The form aspect skins its host
 * form and relays broadcasts through the revision pane of whatever parent window it is given. The
 * model aspect's protected pane, design-data and revision members are exposed by read-only
 * wrappers so the test can inspect them. Style.FormActiveColor is process-wide, so the skin test
 * restores it in a finally block. The model test creates a TestHost first, so the vault, item and
 * revision exist before SetState is called.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Entities;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Entities.SDK.Notifications;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Managers.SkinManager;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class RevisionAspectFormTests
    {
        /// <summary>
        /// Smallest concrete form aspect. It adds only a constructor, so the behaviour checked
        /// below comes from BaseRevisionAspectForm.
        /// </summary>
        private sealed class Aspect : BaseRevisionAspectForm
        {
            public Aspect(BaseForm form) : base(form) { }
        }

        /// <summary>
        /// Wraps the protected members the base fills in, so the test can compare them with the
        /// objects it passed.
        /// </summary>
        private sealed class ModelAspect : BaseModelRevisionAspect
        {
            public IRevisionDetailsFrame Frame => RevisionDetailsFrame;
            public IEDesignDataInterface DesignData => DesignDataInterface;
            public IULB_ItemRevision ShownRevision => Revision;
        }

        [Fact]
        public void AspectFormTakesTheSkinIncludingChildrenAddedLater()
        {
            var form = new BaseForm();
            var panel = new Panel();
            var inner = new UserControl();
            panel.Controls.Add(inner);
            form.Controls.Add(panel);
            // The previous colour is saved because Style is shared across tests, and the finally
            // block puts it back even when an assertion fails.
            var before = Style.FormActiveColor;
            Style.FormActiveColor = Color.DarkSlateGray;
            try
            {
                // Constructing the aspect applies the skin, and the instance itself is not kept.
                // The later control is added afterwards to check that the skin also reaches
                // children that arrive after construction.
                new Aspect(form);
                var later = new UserControl();
                panel.Controls.Add(later);

                Assert.Equal(Color.DarkSlateGray, form.BackColor);
                // User controls get the control colour of their own instead of their parent's.
                Assert.Equal(new[] { SystemColors.Control, SystemColors.Control }, new[] { inner.BackColor, later.BackColor });
                // The panel is a plain container, so it takes the active colour, unlike the user
                // controls inside it.
                Assert.Equal(Color.DarkSlateGray, panel.BackColor);
            }
            finally
            {
                Style.FormActiveColor = before;
            }
        }

        [Fact]
        public void AspectBroadcastReachesTheManagerThroughItsRevisionPane()
        {
            var folderPane = new FolderDetailsFrame();
            var revisionPane = new RevisionDetailsFrame();
            var manager = new DelphiNotificationManager(folderPane, revisionPane);
            var reached = new List<object>();
            folderPane.OnTransmitToSubscribers += (s, e) => reached.Add(e.Notification);
            var aspect = new Aspect(new BaseForm());
            var action = new RevisionVaultAction { Action = 2 };

            // No parent window is set yet, so there is no revision pane to pass through. The final
            // assertion expects this call to reach nothing, leaving one entry, from the second
            // call.
            aspect.BroadcastNotification(action);
            // The parent window now carries the same revision pane the manager was built with. The
            // test expects the notification to arrive at the folder pane's OnTransmitToSubscribers
            // through that manager.
            aspect.ParentWindow = new ExternalFormComponentRevisionDetails(new UserControl()) { RevisionDetailsFrame = revisionPane };
            aspect.BroadcastNotification(action);

            Assert.Equal(new object[] { action }, reached);
            Assert.True(aspect.SupportsService("AspectView") && aspect.SupportsService("VEN_Broadcaster"));
        }

        [Fact]
        public void ModelAspectFindsItsPaneAndTheHostModule()
        {
            var host = new TestHost();
            var pane = new RevisionDetailsFrame();
            var model = new ModelAspect();
            // Before a parent window is set, the model has no pane to find.
            Assert.Null(model.Frame);

            model.ParentWindow = new ExternalFormComponentRevisionDetails(new UserControl()) { RevisionDetailsFrame = pane };
            // The expected results are: the revision stored as given, the pane taken from the
            // parent window, and the design data taken from the host module that TestHost
            // installed.
            model.SetState(host.Vault, host.Resistor, host.ResistorRevision);

            Assert.Same(pane, model.Frame);
            Assert.Same(host.Host.DesignData, model.DesignData);
            Assert.Same(host.ResistorRevision, model.ShownRevision);
        }
    }
}
