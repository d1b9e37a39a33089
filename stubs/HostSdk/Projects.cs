// Stand-in for the vendor's projects web-service client (SOAP): what a managed project holds
// (releases, manufacturing packages) and its soft deletion, with the proxy data types; answered
// from the in-memory vault of the caller's session (Host/SoftDelete.cs).
using System;
using System.Collections.Generic;

namespace Altium.Sdk.DxpAppServer.ProjectsProxy
{
    public class ArrayOfString : List<string> { }

    public class ProjectReleasesAndPackagesSummary
    {
        public ArrayOfString ReleasesNames { get; set; } = new ArrayOfString();
        public ArrayOfString PackagesNames { get; set; } = new ArrayOfString();
    }

    public class SoftDeleteProjectResult
    {
        public string Guid { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    /// <summary>Client of the projects service at the given URL; the session is read at each call.</summary>
    public class ProjectsClient
    {
        public ProjectsClient(string url, Func<string> sessionHandle) { Url = url; SessionHandle = sessionHandle; }
        private string Url { get; }
        private Func<string> SessionHandle { get; }

        /// <summary>The vault of the caller's session; the service must have an address.</summary>
        private HostStandIn.MemoryVault Vault => string.IsNullOrEmpty(Url) ? throw new InvalidOperationException("No projects service address.") : HostStandIn.SoftDelete.BySession(SessionHandle());

        public ProjectReleasesAndPackagesSummary GetProjectReleasesAndPackagesSummary(string projectGuid) => HostStandIn.SoftDelete.Summary(Vault, projectGuid);
        public SoftDeleteProjectResult[] SoftDeleteProjects(ArrayOfString projectGuids) => HostStandIn.SoftDelete.Projects(Vault, projectGuids);
        public void SoftDeleteManufacturingPackage(string portalTicket, string packageGuid) => HostStandIn.SoftDelete.ManufacturingPackage(Vault, portalTicket, packageGuid);
    }
}
