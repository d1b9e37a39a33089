using System.Collections.Generic;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
namespace VaultExplorer.Common.Managers
{

    /// <summary>
    /// Starts, polls and cancels server-side hierarchical delete tasks through the given client.
    /// </summary>
    public class VaultHierarchicalDeleteManager
    {
        public VaultHierarchicalDeleteManager(VaultClient client)
    {
            this.Client = client;
        }


        public string StartHierarchicalDelete(List<THierarchicalDeleteTarget> targets)
        {
            var request = new TStartHierarchicalDeleteRequest();

            // Restricts the delete to the single content type given here.
            request.ContentTypes = new _StringList { "CB3C11C4-E317-11DF-B822-12313F0024A2" };

            // Definition of folders, which should be deleted too
            // if they become empty after hierarchical delete
            request.UnusedChildrenContentTypes = new _StringList
            {
                "E7A7EE4E-DBDC-4997-A540-238752C22516",
                "CB22DA24-E317-11DF-B822-12313F0024A2",
                "CB09A478-E317-11DF-B822-12313F0024A2",
                "CB8A2ED6-E317-11DF-B822-12313F0024A2"
            };

            // Definitions of items, which should be targeted for delete
            request.Targets = new _HierarchicalDeleteTargets();
            request.Targets.AddRange(targets);

            // Returns the task id that StatusOfHierarchicalDelete and CancelHierarchicalDelete
            // expect.
            var taskId = this.Client.StartHierarchicalDelete(request, null);

            return taskId;
        }

        public TStatusOfHierarchicalDelete StatusOfHierarchicalDelete(string taskId)
        {
            var result = this.Client.StatusOfHierarchicalDelete(taskId, null);
            return result;
        }

        public void CancelHierarchicalDelete(string taskId)
        {
            this.Client.CancelHierarchicalDelete(taskId, null);
        }

        private VaultClient Client { get; }
    }
}
