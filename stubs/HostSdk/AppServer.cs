// Stand-in for the vendor's vault web-service clients (SOAP) and their proxy data types.
using System;
using System.Collections.Generic;
using System.Net;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;

namespace Altium.Sdk.DxpAppServer
{
    /// <summary>Client of a vault's web service at the given URL.</summary>
    public class VaultClient
    {
        public VaultClient(string url) { Url = url; }
        private string Url { get; }
        public string SessionID { get; set; }

        /// <summary>The in-memory vault this client's URL and session reach.</summary>
        protected HostStandIn.MemoryVault Vault => HostStandIn.VaultService.Resolve(Url, SessionID);

        public string StartHierarchicalDelete(TStartHierarchicalDeleteRequest request, object state) => HostStandIn.VaultService.StartHierarchicalDelete(Vault, request);
        public TStatusOfHierarchicalDelete StatusOfHierarchicalDelete(string taskId, object state) => HostStandIn.VaultService.StatusOfHierarchicalDelete(Vault, taskId);
        public void CancelHierarchicalDelete(string taskId, object state) => HostStandIn.VaultService.CancelHierarchicalDelete(Vault, taskId);
    }

    /// <summary>The session-managed vault client.</summary>
    public partial class VaultClientSM : VaultClient
    {
        public VaultClientSM(string url) : base(url) { }
        public string Guid => Vault.GUID;
        /// <summary>The server's parameters: the features the vault supports.</summary>
        public TVaultInfo VaultInfo { get { var info = new TVaultInfo(); info.Parameters.AddRange(Vault.Features); return info; } }
        public ALU_Tag[] GetTags(string parentTagGuid, object state) => HostStandIn.VaultService.GetTags(Vault, parentTagGuid);
    }

    public static class ClientUtils
    {
        /// <summary>The proxy to use for the given address: the system's default proxy.</summary>
        public static IWebProxy GetClientWebProxy(Uri uri) => WebRequest.DefaultWebProxy;
    }
}

namespace Altium.Sdk.DxpAppServer.VaultServiceProxy
{
    public class _StringList : List<string> { }

    public class TVaultInfo
    {
        public _StringList Parameters { get; set; } = new _StringList();
    }

    public class ALU_Tag
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public string ParentTagGUID { get; set; }
    }

    public class THierarchicalDeleteTarget
    {
        public string GUID { get; set; }
        public THierarchicalDeleteTargetType Type { get; set; }
    }

    public class _HierarchicalDeleteTargets : List<THierarchicalDeleteTarget> { }

    public class TStartHierarchicalDeleteRequest
    {
        public _StringList ContentTypes { get; set; }
        public _StringList UnusedChildrenContentTypes { get; set; }
        public _HierarchicalDeleteTargets Targets { get; set; }
    }

    public enum THierarchicalDeleteStatus
    {
        eHierarchicalDeleteRunning,
        eHierarchicalDeleteFindingAffectedObjects,
        eHierarchicalDeleteDeletingItems,
        eHierarchicalDeleteDeletingUnusedChildren,
        eHierarchicalDeleteCompleted,
        eHierarchicalDeleteCanceled
    }

    public class TStatusOfHierarchicalDelete
    {
        public THierarchicalDeleteStatus Status { get; set; }
    }
}
