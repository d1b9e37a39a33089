/*
 * Wraps a VaultClient to run a hierarchical delete on the server. StartHierarchicalDelete builds
 * and sends the request and returns a task id. StatusOfHierarchicalDelete and
 * CancelHierarchicalDelete then take that id to poll or stop the task.
 */
using System.Collections.Generic;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
namespace VaultExplorer.Common.Managers
{

    public class VaultHierarchicalDeleteManager
    {
        public VaultHierarchicalDeleteManager(VaultClient client)
    {
            this.Client = client;
        }


        public string StartHierarchicalDelete(List<THierarchicalDeleteTarget> targets)
        {
            var request = new TStartHierarchicalDeleteRequest();

            request.ContentTypes = new _StringList { Constants.Constants.CContentTypeGUIDComponent };

            // Definition of folders, which should be deleted too
            // if they become empty after hierarchical delete
            request.UnusedChildrenContentTypes = new _StringList
            {
                Constants.Constants.CContentTypeGUIDDatasheet,
                Constants.Constants.CContentTypeGUIDSymbol,
                Constants.Constants.CContentTypeGUIDPcbComponent,
                Constants.Constants.CContentTypeGUIDSimulationModel
            };

            // Definitions of items, which should be targeted for delete
            request.Targets = new _HierarchicalDeleteTargets();
            // The targets are copied into the request's own list, so later changes to the caller's
            // list do not reach it.
            request.Targets.AddRange(targets);

            return this.Client.StartHierarchicalDelete(request, null);
        }

        public TStatusOfHierarchicalDelete StatusOfHierarchicalDelete(string taskId)
        {
            return this.Client.StatusOfHierarchicalDelete(taskId, null);
        }

        public void CancelHierarchicalDelete(string taskId)
        {
            this.Client.CancelHierarchicalDelete(taskId, null);
        }

        /// <summary>
        /// Set once in the constructor and shared by all three calls.
        /// </summary>
        private VaultClient Client { get; }
    }
}
