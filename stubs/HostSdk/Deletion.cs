// Stand-in for the vendor's vault web-service client (SOAP): soft deletion (moving items and
// folders to the trash), the usage and relations asked before it, revisions by item, and their
// proxy data types.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;

namespace Altium.Sdk.DxpAppServer
{
    public partial class VaultClientSM
    {
        public Task<SoftDeleteRelationsAndUsage> GetALU_SoftDeleteRelationsAsync(List<string> itemGuids) => Task.FromResult(HostStandIn.SoftDelete.RelationsAndUsage(Vault, itemGuids));
        public ALU_EditResultList SoftDeleteFolders2(List<string> folderGuids, SoftDeleteMode mode, object state) => HostStandIn.SoftDelete.Folders(Vault, folderGuids);
        public ALU_EditResultList SoftDeleteItems2(List<string> itemGuids, SoftDeleteMode mode, object state) => HostStandIn.SoftDelete.Items(Vault, itemGuids);
        public ALU_ItemRevision[] GetItemRevisionsByItemIds(List<string> itemGuids, VaultRequestOptions options) => HostStandIn.SoftDelete.RevisionsByItemIds(Vault, itemGuids, options);
    }

    public enum VaultRequestOption
    {
        VRO_IncludeRevisionParameters
    }

    /// <summary>What a vault request should bring back besides the records.</summary>
    public class VaultRequestOptions
    {
        public VaultRequestOptions(params VaultRequestOption[] options) { Options = new HashSet<VaultRequestOption>(options ?? new VaultRequestOption[0]); }
        public HashSet<VaultRequestOption> Options { get; }
    }

    /// <summary>Which of the items asked about are used, and by what.</summary>
    public class SoftDeleteItemsUsage
    {
        public List<string> UsedItemGuids { get; set; } = new List<string>();
        public List<string> UsedInGuids { get; set; } = new List<string>();
    }

    public class SoftDeleteRelationsAndUsage
    {
        public SoftDeleteItemsUsage SoftDeleteItemsUsage { get; set; } = new SoftDeleteItemsUsage();
        public List<SoftDeleteItemRelation> SoftDeleteItemRelations { get; set; } = new List<SoftDeleteItemRelation>();
    }
}

namespace Altium.Sdk.DxpAppServer.VaultServiceProxy
{
    /// <summary>Manual: the user's own choice; Suggestion: related items deleted along with it.</summary>
    public enum SoftDeleteMode
    {
        Manual,
        Suggestion
    }

    public class ALU_EditResult
    {
        public string GUID { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class ALU_EditResultList
    {
        public ALU_EditResult[] Results { get; set; } = new ALU_EditResult[0];
    }

    public class ALU_ItemRevisionParameter
    {
        public string HRID { get; set; }
    }

    public class ALU_ItemRevision
    {
        public string ItemGUID { get; set; }
        public string ItemHRID { get; set; }
        public string ContentTypeGUID { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public DateTime CreatedAt { get; set; }
        public ALU_ItemRevisionParameter[] RevisionParameters { get; set; }
    }

    public class ALU_Item
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public string ContentTypeGUID { get; set; }
        public ALU_ItemRevision[] Revisions { get; set; } = new ALU_ItemRevision[0];
    }

    /// <summary>An item asked about and the items that would go with it.</summary>
    public class SoftDeleteItemRelation
    {
        public string ItemGuid { get; set; }
        public ALU_Item[] RelatedItems { get; set; } = new ALU_Item[0];
    }

    public enum THierarchicalDeleteTargetType
    {
        tHDTT_Component
    }
}
