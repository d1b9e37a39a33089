/*
 * These tests drive the library's composed ITaskService the way the task folders do. Each test
 * first calls Service, which resets the shared ServerManager with a fresh TaskStore, clears posted
 * events and sets the dialog answer and note through environment variables. Task then adds an
 * active task created by another user. The tests run ExecuteTaskAction, GetTaskStream,
 * CreateAndInitSearchParams and GetLifecycleTasks, then check the store's task objects and the
 * posted events directly. Because Server and the environment variables are process-wide, every
 * test depends on Service running first.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>Acting on and listing approval tasks through the task service, as the task folders do.</summary>
    public class TaskServiceTests
    {
        /// <summary>
        /// One ServerManager serves the whole class. Service reinstalls it and replaces its task
        /// store every time, so no test sees tasks or events left behind by another.
        /// </summary>
        private static readonly ServerManager Server = new ServerManager();

        /// <summary>
        /// The order of steps matters. A new TestHost installs the host and refreshes the vaults
        /// before Server.Install runs. A null note deletes the variable rather than setting it
        /// empty. The service comes from TestHost.Services, which composes the library only once
        /// per process.
        /// </summary>
        private static (ITaskService, TaskStore) Service(string answer, string note = null)
        {
            new TestHost();
            Server.Install();
            Server.Tasks = new TaskStore { CurrentUserGUID = "U1", CurrentUserName = "Ann" };
            Server.Events.Posted.Clear();
            DXP.Utils.AltiumSystemPath = Path.GetDirectoryName(typeof(TaskServiceTests).Assembly.Location) + Path.DirectorySeparatorChar;
            Environment.SetEnvironmentVariable("HOST_DIALOG_ANSWER", answer);
            Environment.SetEnvironmentVariable("HOST_DIALOG_NOTE", note);
            return (TestHost.Services.TryResolve<ITaskService>(), Server.Tasks);
        }

        /// <summary>
        /// Tasks are created by Bob (U2), not the current user Ann (U1), so the current user is
        /// never the creator. The HostTask returned by Add is the one kept in the store, so the
        /// tests can read its GUID and state.
        /// </summary>
        private static HostTask Task(TaskStore store, string description = "release CMP-0001") =>
            store.Add(new HostTask { Description = description, CreatedByGUID = "U2", CreatedByName = "Bob", FolderHRID = "Resistors", TransitionHRID = "Release" });

        [Fact]
        public void Approving_after_the_user_confirms_completes_the_task_with_the_note_in_its_stream()
        {
            var (service, store) = Service("yes", "looks good");
            var task = Task(store);

            // A "yes" answer returns true with an empty error. The state becomes "Approved" and
            // completed, last modified by Ann, and the note becomes the first stream entry,
            // prefixed "Approved: ".
            Assert.True(service.ExecuteTaskAction(task, TaskActionType.Approve, out var error));

            Assert.Equal("", error);
            Assert.Equal(("Approved", TTaskStateType.TTaskStateType_EDMS_TASK_COMPLETED, "Ann"), (task.StateHRID, task.State, task.LastModifiedByName));
            var stream = service.GetTaskStream(task, out error);
            var row = new TaskStreamItemWrapper(stream.GetItem(0));
            Assert.Equal((task.GUID, "Approved: looks good", "Ann"), (row.TaskGuid, row.Description, row.CreatedBy));
        }

        [Fact]
        public void Each_action_reaches_its_own_service_call_only_when_confirmed()
        {
            // A "no" answer returns false and leaves the task active. Changing the variable to
            // "yes" between calls shows that the answer is read on every call, not once at setup.
            var (service, store) = Service("no");
            var task = Task(store);
            Assert.False(service.ExecuteTaskAction(task, TaskActionType.Reject, out _));
            Assert.Equal(TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE, task.State);

            Environment.SetEnvironmentVariable("HOST_DIALOG_ANSWER", "yes");
            Assert.True(service.ExecuteTaskAction(task, TaskActionType.Reject, out _));
            Assert.Equal("Rejected", task.StateHRID);
            var other = Task(store);
            Assert.True(service.ExecuteTaskAction(other, TaskActionType.Cancel, out _));
            Assert.Equal(TTaskStateType.TTaskStateType_EDMS_TASK_CANCELED, other.State);
            // Approve on the cancelled task fails even though the answer is still "yes".
            Assert.False(service.ExecuteTaskAction(other, TaskActionType.Approve, out _));
        }

        [Fact]
        public void A_reminder_is_posted_as_an_event_naming_the_task_its_creator_and_the_note()
        {
            var (service, store) = Service("yes", "please look");
            var task = Task(store);

            // Remind leaves the task active and posts exactly one event on VaultEventsChannel.
            // CreatedAt changes from run to run, so the JSON is checked only by its prefix and
            // suffix.
            Assert.True(service.ExecuteTaskAction(task, TaskActionType.Remind, out _));

            var posted = Server.Events.Posted.Single();
            Assert.Equal("VaultEventsChannel", posted.Channel);
            Assert.StartsWith($"{{\"Action\":\"RemindApprovalRequest\", \"TaskGuid\":\"{task.GUID}\", \"CreatedByGuid\":\"U2\", \"CreatedAt\":\"", posted.Data);
            Assert.EndsWith("\", \"Message\":\"please look\"}", posted.Data);
            Assert.Equal(TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE, task.State);

            // The note contains a quote, backslashes and a newline, and the test shows that
            // Message is JSON-escaped: " becomes \", \ becomes \\, and the newline becomes \n.
            Environment.SetEnvironmentVariable("HOST_DIALOG_NOTE", "see \"C:\\Parts\"\nsoon");
            Assert.True(service.ExecuteTaskAction(task, TaskActionType.Remind, out _));
            Assert.EndsWith("\", \"Message\":\"see \\\"C:\\\\Parts\\\"\\nsoon\"}", Server.Events.Posted.Last().Data);
        }

        [Fact]
        public void An_unsupported_action_gives_the_formatted_message()
        {
            var (service, store) = Service("yes");

            // Informing gets the formatted "not supported" message, while Request fails with an
            // empty error, so the two unsupported actions report differently.
            Assert.False(service.ExecuteTaskAction(Task(store), TaskActionType.Informing, out var error));
            Assert.Equal("Task action Informing is not supported for current user.", error);
            Assert.False(service.ExecuteTaskAction(Task(store), TaskActionType.Request, out error));
            Assert.Equal("", error);
        }

        [Fact]
        public void The_current_users_tasks_are_listed_a_page_at_a_time_oldest_first_as_rows()
        {
            // Three tasks are added, but only two involve U1: "older" has U1 as an assignee and
            // "mine" was created by U1. "not mine" is left out, so the total is 2.
            var (service, store) = Service("no");
            var older = Task(store, "older");
            older.CreatedAt = new DateTime(2024, 3, 5, 14, 7, 0, DateTimeKind.Utc);
            older.AssigneeGUIDs.Add("U1");
            store.Add(new HostTask { Description = "mine", CreatedByGUID = "U1" });
            Task(store, "not mine");

            // With a page size of 1, page number 1 is the second row, "mine". SetPageIndex(0)
            // below returns "older", whose creation time was moved into the past, so the rows are
            // sorted oldest first.
            var search = service.CreateAndInitSearchParams(new FolderItemsShowPageInfo { Number = 1, Size = 1 }, TTaskType.TTaskType_EDMS_TASK_LIFECYCLE);
            var page = service.GetLifecycleTasks(ref search, out var error);

            Assert.Equal((1, 2), (page.GetCount(), search.GetTotalRecords()));
            var row = new TaskLifeCycleRequestsWrapper((IEDMS_TaskLifeCycleRequestExt)page.Get(0), "Approve", "Reject");
            Assert.Equal(("mine", "U1"), (row.Description, row.Task.GetCreatedByGUID()));
            search.SetPageIndex(0);
            row = new TaskLifeCycleRequestsWrapper((IEDMS_TaskLifeCycleRequestExt)service.GetLifecycleTasks(ref search, out error).Get(0), "Approve", "Reject");
            Assert.Equal(("older", "Resistors", "Release", "Active", "Bob"), (row.Description, row.Folder, row.Transition, row.Status, row.CreatedBy));
            // The row shows the UTC creation time converted to local time and formatted to the
            // minute.
            Assert.Equal(older.CreatedAt.ToLocalTime().ToString("yyyy-MM-dd HH:mm"), row.CreatedAt);
        }

        [Fact]
        public void Task_parameters_prefer_system_values_and_tags_and_action_names_are_looked_up()
        {
            // The second TestHost brings its own vault, where the tag is added.
            var (_, store) = Service("no");
            var h = new TestHost();
            var tag = h.Vault.AddTag("4D9E8D0B-5C9B-43FD-8668-DD6BDD97C109", "Resistors");
            var task = Task(store);
            task.Parameters.Add(new HostTaskAttribute("P1", "user"));
            task.Parameters.Add(new HostTaskAttribute("P3", "user only"));
            task.SystemParameters.Add(new HostTaskAttribute("P1", "system"));
            task.SystemParameters.Add(new HostTaskAttribute("P2", ""));

            // A system value wins over a user value with the same key (P1). A key that has only an
            // empty system value is dropped (P2), and a key that has only a user value is kept
            // (P3).
            var parameters = TaskAttributeUtils.GetAllTaskParameters(task);

            Assert.Equal(new[] { "P1=system", "P3=user only" }, parameters.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
            Assert.Equal("Resistors", TaskAttributeUtils.GetTags(h.Vault, true)[tag.GUID]);
            // Request is shown as "Create", Informing has no name, and "Reject" maps back to
            // TaskActionType.Reject.
            Assert.Equal(("Create", "", TaskActionType.Reject), (ActionTypeHelper.GetActionName(TaskActionType.Request), ActionTypeHelper.GetActionName(TaskActionType.Informing), ActionTypeHelper.GetActionKind("Reject")));
            var other = h.Host.AddVault("Other Vault");
            var otherTag = other.AddTag("4D9E8D0B-5C9B-43FD-8668-DD6BDD97C109", "Capacitors");
            Assert.Equal("Capacitors", TaskAttributeUtils.GetTags(other)[otherTag.GUID]);
            // Tags are read per vault, and a null vault gives an empty map.
            Assert.Empty(TaskAttributeUtils.GetTags(null));
        }

        [Fact]
        public void Without_a_server_or_its_task_service_nothing_is_listed_or_done_until_one_is_there()
        {
            var (_, store) = Service("yes");
            var task = Task(store);
            // With no server manager, a TaskService composed alone from its own type has no server
            // to reach.
            EDP.Utils.DXPServerManager = null;
            // The service type is found by its name in the library assembly.
            var taskServiceType = typeof(VaultManager).Assembly.GetType("VaultExplorer.Common.Services.TaskService");
            var service = new CompositionContainer(new TypeCatalog(taskServiceType)).GetExportedValue<ITaskService>();

            void NothingIsListedOrDone()
            {
                var search = (IEDMS_TaskSearchParams)new HostTaskSearchParams();
                Assert.Null(service.GetLifecycleTasks(ref search, out _));
                Assert.Null(service.GetTaskStream(task, out _));
                Assert.False(service.ExecuteTaskAction(task, TaskActionType.Approve, out _));
                Assert.Null(service.CreateAndInitSearchParams(new FolderItemsShowPageInfo(), TTaskType.TTaskType_EDMS_TASK_LIFECYCLE));
                Assert.Equal(TTaskStateType.TTaskStateType_EDMS_TASK_ACTIVE, task.State);
            }

            // Every call then returns null or false and leaves the task active. The same holds
            // after Install while the task store is still null. Once the store is set, the same
            // service instance works, so it looks up the server on every call rather than at
            // composition.
            NothingIsListedOrDone();
            Server.Install();
            Server.Tasks = null;
            NothingIsListedOrDone();
            Server.Tasks = store;
            Assert.NotNull(service.CreateAndInitSearchParams(new FolderItemsShowPageInfo(), TTaskType.TTaskType_EDMS_TASK_LIFECYCLE));
        }
    }
}
