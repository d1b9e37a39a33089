// Stand-in for the vendor's vault and projects web services, soft-deletion part: moving items,
// folders, projects and manufacturing packages of the in-memory vault to its trash, and what is
// asked before (usage, related items, a project's releases and packages), answered from the
// vault's content.
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.ProjectsProxy;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;

namespace HostStandIn
{
    public static class SoftDelete
    {
        public const string ProjectFolderType = "9A7DAAEA-CA99-43D5-B8B4-FCAB074F82AD";
        public const string ManufacturingPackageType = "B953ABBB-897D-493B-96D2-85DABE1896C4";
        /// <summary>The revision parameter of a manufacturing package that names the project it manufactures.</summary>
        public const string ManufacturesParameter = "Manufactures";

        /// <summary>The installed vault whose session this is (the projects service knows the user by session).</summary>
        public static MemoryVault BySession(string sessionHandle) =>
            (GlobalVars.Client as Host)?.Vaults.FirstOrDefault(v => v.SessionHandle == sessionHandle) ?? throw new UnauthorizedAccessException("Invalid session");

        private static ALU_ItemRevision ToAlu(Revision r) => new ALU_ItemRevision
        {
            ItemGUID = r.ItemGUID, ItemHRID = r.ItemHRID, ContentTypeGUID = r.ContentTypeGUID, Comment = r.Comment, Description = r.Description,
            CreatedAt = DateTime.FromOADate(r.ReleaseDate), RevisionParameters = r.Parameters.Select(p => new ALU_ItemRevisionParameter { HRID = p.Name }).ToArray()
        };

        private static ALU_Item ToAlu(MemoryVault vault, Item i) => new ALU_Item
        {
            GUID = i.GUID, HRID = i.HRID, ContentTypeGUID = i.ContentTypeGUID, Revisions = RevisionsOf(vault, i.GUID).Select(ToAlu).ToArray()
        };

        private static List<Revision> RevisionsOf(MemoryVault vault, string itemGuid) => vault.Revisions.Where(r => Record.Same(r.ItemGUID, itemGuid)).ToList();

        /// <summary>The items whose revisions the given item's revisions use (links from parent to child).</summary>
        private static IEnumerable<Item> Uses(MemoryVault vault, Item item) =>
            vault.RevisionLinks.Where(l => Record.Same(vault.Revision(l.ParentRevisionGUID)?.ItemGUID, item.GUID))
                .Select(l => vault.Item(vault.Revision(l.ChildRevisionGUID)?.ItemGUID)).Where(i => i != null).Distinct();

        /// <summary>The items whose revisions use one of the given item's revisions.</summary>
        private static IEnumerable<Item> UsedIn(MemoryVault vault, Item item) =>
            vault.Items.Where(p => Uses(vault, p).Contains(item));

        /// <summary>Which of the asked items are used and by what; for each asked item, the items it uses.</summary>
        public static SoftDeleteRelationsAndUsage RelationsAndUsage(MemoryVault vault, List<string> itemGuids)
        {
            var items = itemGuids.Select(vault.Item).Where(i => i != null).ToList();
            var result = new SoftDeleteRelationsAndUsage();
            foreach (var item in items)
            {
                var usedIn = UsedIn(vault, item).ToList();
                if (usedIn.Count > 0) result.SoftDeleteItemsUsage.UsedItemGuids.Add(item.GUID);
                result.SoftDeleteItemsUsage.UsedInGuids.AddRange(usedIn.Select(p => p.GUID).Except(result.SoftDeleteItemsUsage.UsedInGuids));
                result.SoftDeleteItemRelations.Add(new SoftDeleteItemRelation { ItemGuid = item.GUID, RelatedItems = Uses(vault, item).Select(u => ToAlu(vault, u)).ToArray() });
            }
            return result;
        }

        public static ALU_ItemRevision[] RevisionsByItemIds(MemoryVault vault, List<string> itemGuids, VaultRequestOptions options) =>
            itemGuids.SelectMany(g => RevisionsOf(vault, g)).Select(ToAlu)
                .Select(r => { if (options?.Options.Contains(VaultRequestOption.VRO_IncludeRevisionParameters) != true) r.RevisionParameters = null; return r; }).ToArray();

        /// <summary>Moves the items, with their revisions, to the trash; an item not in the vault fails.</summary>
        public static ALU_EditResultList Items(MemoryVault vault, List<string> itemGuids) => new ALU_EditResultList
        {
            Results = itemGuids.Select(g => vault.Item(g) is Item item ? Trash(vault, new[] { item }, new Folder[0], g) : Failed(g, "Item not found.")).ToArray()
        };

        /// <summary>Moves each folder with its subfolders and their items to the trash; a folder not in the vault fails.</summary>
        public static ALU_EditResultList Folders(MemoryVault vault, List<string> folderGuids) => new ALU_EditResultList
        {
            Results = folderGuids.Select(g => vault.Folder(g) is Folder f ? TrashFolder(vault, f, g) : Failed(g, "Folder not found.")).ToArray()
        };

        /// <summary>A project's releases are the revisions of the items in its folders; its packages, the
        /// manufacturing packages whose revision names the project in ManufacturesParameter.</summary>
        public static ProjectReleasesAndPackagesSummary Summary(MemoryVault vault, string projectGuid)
        {
            var project = Project(vault, projectGuid);
            var summary = new ProjectReleasesAndPackagesSummary();
            summary.ReleasesNames.AddRange(vault.Revisions.Where(r => r.ContentTypeGUID != ManufacturingPackageType && vault.IsUnder(vault.Item(r.ItemGUID)?.FolderGUID, project.GUID)).Select(r => r.HRID));
            summary.PackagesNames.AddRange(vault.Items.Where(i => IsPackageOf(vault, i, project.GUID)).Select(i => i.HRID));
            return summary;
        }

        public static SoftDeleteProjectResult[] Projects(MemoryVault vault, ArrayOfString projectGuids) => projectGuids.Select(g =>
        {
            var project = vault.Folder(g);
            if (project == null || !Record.Same(project.TypeGUID, ProjectFolderType)) return new SoftDeleteProjectResult { Guid = g, Message = "Project not found." };
            TrashFolder(vault, project, g);
            return new SoftDeleteProjectResult { Guid = g, Success = true, Message = string.Empty };
        }).ToArray();

        /// <summary>Needs the user's portal ticket; throws as the service does when the package cannot be deleted.</summary>
        public static void ManufacturingPackage(MemoryVault vault, string portalTicket, string packageGuid)
        {
            var portal = (GlobalVars.Client as Host)?.Portal?.PortalSessionHandle();
            if (string.IsNullOrEmpty(portalTicket) || portalTicket != portal) throw new UnauthorizedAccessException("Invalid portal ticket.");
            var package = vault.Item(packageGuid);
            if (package == null || package.ContentTypeGUID != ManufacturingPackageType) throw new InvalidOperationException($"Manufacturing package {packageGuid} not found.");
            Trash(vault, new[] { package }, new Folder[0], packageGuid);
        }

        private static bool IsPackageOf(MemoryVault vault, Item item, string projectGuid) =>
            item.ContentTypeGUID == ManufacturingPackageType && RevisionsOf(vault, item.GUID).Any(r => Record.Same(r.GetParameterByName(ManufacturesParameter), projectGuid));

        private static Folder Project(MemoryVault vault, string guid) =>
            vault.Folder(guid) is Folder f && Record.Same(f.TypeGUID, ProjectFolderType) ? f : throw new ArgumentException($"Project {guid} not found.");

        private static ALU_EditResult TrashFolder(MemoryVault vault, Folder folder, string guid)
        {
            var folders = vault.Folders.Where(f => vault.IsUnder(f.GUID, folder.GUID)).ToList();
            return Trash(vault, vault.Items.Where(i => folders.Any(f => Record.Same(f.GUID, i.FolderGUID))).ToList(), folders, guid);
        }

        private static ALU_EditResult Trash(MemoryVault vault, IList<Item> items, IList<Folder> folders, string guid)
        {
            var revisions = vault.Revisions.Where(r => items.Any(i => Record.Same(i.GUID, r.ItemGUID))).ToList();
            vault.Revisions.RemoveAll(revisions.Contains);
            vault.Items.RemoveAll(items.Contains);
            vault.Folders.RemoveAll(folders.Contains);
            vault.Trash.AddRange(folders.Cast<Record>().Concat(items).Concat(revisions));
            return new ALU_EditResult { GUID = guid, Success = true, Message = string.Empty };
        }

        private static ALU_EditResult Failed(string guid, string message) => new ALU_EditResult { GUID = guid, Success = false, Message = message };
    }
}
