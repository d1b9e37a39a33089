// Stand-in for the vendor's projects web-service client (SOAP): what a managed project holds
// (releases, manufacturing packages) and its soft deletion, with the proxy data types.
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
        public string Url { get; }
        public Func<string> SessionHandle { get; }

        public ProjectReleasesAndPackagesSummary GetProjectReleasesAndPackagesSummary(string projectGuid) => throw new NotImplementedException();
        public SoftDeleteProjectResult[] SoftDeleteProjects(ArrayOfString projectGuids) => throw new NotImplementedException();
        public void SoftDeleteManufacturingPackage(string portalTicket, string packageGuid) => throw new NotImplementedException();
    }
}
