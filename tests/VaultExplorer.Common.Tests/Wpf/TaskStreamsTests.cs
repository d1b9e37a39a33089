using System.Collections.Generic;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>Job 3: the stream pane follows the selected task's GUID.</summary>
    public class TaskStreamsTests
    {
        /// <summary>Plays the task list's part (AbstractTasksFolderViewModel holds WPF types): the host's stream, wrapped.</summary>
        private sealed class Provider : ITaskStreamListProvider
        {
            /// <summary>
            /// Counts GetItems calls so the test can spot reloads.
            /// </summary>
            public int Calls;
            public IEnumerable<TaskStreamItem> GetItems(string taskGuid)
            {
                Calls++;
                // Returns null when the task service reports no stream for the GUID; the second
                // out value is discarded.
                if (!IEDMS_DXPServerManagerHelper.GetTaskService(EDP.Utils.GetDXPServerManager()).GetTaskStream(taskGuid, out var list, out _)) return null;
                // Wraps each stream entry by index, from 0 to count minus 1, in the order the
                // service lists them.
                return Enumerable.Range(0, list.GetCount()).Select(i => new TaskStreamItemWrapper(IEDMS_TaskStreamListHelper.GetStreamItem(list, i)));
            }
        }

        [Fact]
        public void TheStreamOfTheSelectedTaskIsShown_AndAnUnknownOrEmptyGuidShowsNothing()
        {
            new TestHost();
            // Provider reads the task service through EDP.Utils.GetDXPServerManager, so the server
            // is created and installed first.
            var server = new ServerManager().Install();
            var task = server.Tasks.Add(new HostTask { Description = "Release CMP-0001" });
            task.AddStreamEntry("Submitted", "ann");
            task.AddStreamEntry("Approved", "bob");
            var provider = new Provider();
            var model = new TaskStreamsViewModel(provider);

            model.TaskGuid = task.GUID;
            model.TaskGuid = task.GUID;
            // Setting the same GUID twice queries the provider only once.
            Assert.Equal(1, provider.Calls);
            Assert.Equal(new[] { "Submitted", "Approved" }, model.Items.Select(i => i.Description));

            // A GUID that matches no task clears Items instead of leaving the old stream.
            model.TaskGuid = "{00000000-0000-0000-0000-000000000000}";
            Assert.Empty(model.Items);
            // Goes back to the real task first, so the empty-string case has to clear a filled
            // list.
            model.TaskGuid = task.GUID;
            model.TaskGuid = "";
            Assert.Empty(model.Items);
        }
    }
}
