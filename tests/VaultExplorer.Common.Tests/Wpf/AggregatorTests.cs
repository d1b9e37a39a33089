/*
 * Checks how an aggregator view model routes the host's SetState calls to its child plug-ins by
 * id. Children are constructed with the aggregator and then added through AddPlugin. The test
 * expects a child to be reached both by the bare id and by the aggregator-prefixed id, while a
 * second child with the same id is never called.
 */
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>Job 1: the host calls the aggregator by id; each call reaches the aggregated plug-in with that id.</summary>
    public class AggregatorTests
    {
        private sealed class Aggregator : AbstractAggregatorPluginViewModel
        {
            public Aggregator() { ID = "Agg"; DisplayNameTab = "Tab"; }
            public void Add(Child child) => AddPlugin(child);
        }

        private sealed class Child : AbstractAggregatedPlugin
        {
            public readonly List<object> States = new List<object>();
            public Child(AbstractAggregatorPluginViewModel aggregator, string id) : base(aggregator) { ID = id; }
            /// <summary>
            /// Records each argument received, so the test can see which child was reached and in
            /// what order.
            /// </summary>
            public override void SetState(IEDMS_Vault vault, object arg) => States.Add(arg);
            public override IInterfaceList GetSelectedItems() => null;
            public override IInterfaceList GetSelectedRevisions() => null;
            public override IULB_Item GetSelectedItem() => null;
            public override IULB_ItemRevision GetSelectedRevision() => null;
            public override string GenerateNavigationUrl(string visiblePath = "") => visiblePath;
        }

        [Fact]
        public void HostCallsReachTheChildByRawOrCompositeId_AndADuplicateIdIsDropped()
        {
            var host = new TestHost();
            var aggregator = new Aggregator();
            var grid = new Child(aggregator, "Agg_GridView");
            var twin = new Child(aggregator, "Agg_GridView");
            aggregator.Add(grid);
            // The twin has the same id as grid. The assertions expect it never to be called, so
            // only the child added first under that id is used.
            aggregator.Add(twin);

            // "GridView" is the bare id and "Agg_GridView" is the aggregator id, an underscore,
            // then the bare id. Both reach grid and return true, while an id matching no child
            // returns false.
            Assert.True(aggregator.SetState(host.Vault, "raw", "GridView"));
            Assert.True(aggregator.SetState(host.Vault, "composite", "Agg_GridView"));
            Assert.False(aggregator.SetState(host.Vault, "other", "ListView"));

            Assert.Equal(new object[] { "raw", "composite" }, grid.States);
            Assert.Empty(twin.States);
        }
    }
}
