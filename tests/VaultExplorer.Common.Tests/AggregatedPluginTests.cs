using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class AggregatedPluginTests
    {
        /// <summary>
        /// The constructor's names are the aggregator's starting values. The first test renames it
        /// afterwards to see which of those values the plugin picks up.
        /// </summary>
        private sealed class Aggregator : AbstractAggregatorPluginViewModel
        {
            public Aggregator() { ID = "Tasks"; DisplayNameTab = "Tasks"; DisplayNameTreeNode = "My Tasks"; Priority = 3; }
            public void Rename(string tab, string node, int priority) { DisplayNameTab = tab; DisplayNameTreeNode = node; Priority = priority; }
        }

        private sealed class Plugin : AbstractAggregatedPlugin
        {
            public object State;
            public Plugin(IAggregatorPlugin aggregator) : base(aggregator) { ID = "Tasks_Open"; }
            public override void SetState(IEDMS_Vault vault, object arg) => State = arg;
            public void Finish(string result) => RaiseExecutionFinished(new ResultsEventArgs { Id = ID, Result = result });
            public override IInterfaceList GetSelectedItems() => null;
            public override IInterfaceList GetSelectedRevisions() => null;
            public override IULB_Item GetSelectedItem() => null;
            public override IULB_ItemRevision GetSelectedRevision() => null;
            /// <summary>
            /// The expected URL "Tasks/open" shows that AggregatorID comes from the aggregator's ID
            /// "Tasks".
            /// </summary>
            public override string GenerateNavigationUrl(string visiblePath = "") => AggregatorID + "/" + visiblePath;
        }

        private sealed class View : IView
        {
            public object ViewContent => null;
        }

        [Fact]
        public void PluginTabFollowsItsAggregatorAndShowsAHeaderOnlyWithAView()
        {
            var host = new TestHost();
            var aggregator = new Aggregator();
            var plugin = new Plugin(aggregator);
            var finished = new List<object>();
            plugin.OnFinishExecution += (s, e) => finished.Add(e.Result);

            // After the rename, the expected tab is still "Tasks", the ID and starting tab name,
            // not "Renamed". The node name "All Tasks" and priority 7 do follow the rename.
            aggregator.Rename("Renamed", "All Tasks", 7);
            // With isModal true, both the plugin header and the folder details header are expected
            // to be visible.
            plugin.Initialize(host.Vault, null, null, isModal: true);
            plugin.Finish("done");
            Assert.Equal(("Tasks", "All Tasks", 7, "Tasks/open"), (plugin.DisplayNameTab, plugin.DisplayNameTreeNode, plugin.Priority, plugin.GenerateNavigationUrl("open")));
            Assert.True(plugin.IsModal && plugin.PluginHeader.IsVisible && plugin.FolderDetailsHeader.IsVisible);
            Assert.Equal(new object[] { "done" }, finished);

            var view = new View();
            // The plugin header is visible only while a view is set, and its Context is that same
            // view.
            plugin.MainHeaderPluginView = null;
            Assert.False(plugin.PluginHeader.IsVisible);
            plugin.MainHeaderPluginView = view;
            Assert.True(plugin.PluginHeader.IsVisible);
            Assert.Same(view, plugin.PluginHeader.Context);
        }

        [Fact]
        public void LayoutChangesAreAnnouncedOnlyWhenTheyChange()
        {
            var plugin = new Plugin(new Aggregator());
            var changed = new List<string>();
            plugin.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Assigning a value equal to the current one raises nothing. Repeating TreeWidth and
            // IsActive, and assigning ViewMode to itself, add no further names.
            plugin.TreeWidth = 240;
            plugin.TreeWidth = 240;
            plugin.DetailsHeight = 120;
            plugin.ViewMode = plugin.ViewMode;
            plugin.IsActive = true;
            plugin.IsActive = true;

            Assert.Equal(new[] { "TreeWidth", "DetailsHeight", "IsActive" }, changed);
        }
    }
}
