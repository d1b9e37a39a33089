// Stand-in for the vendor's vault web service: what the web-service clients (VaultClient,
// VaultClientSM) ask is answered here from the installed in-memory vault that has the client's
// service URL, for the client's session.
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;

namespace HostStandIn
{
    public static class VaultService
    {
        private static readonly Dictionary<string, TStatusOfHierarchicalDelete> deletes = new Dictionary<string, TStatusOfHierarchicalDelete>();

        /// <summary>The vault behind a service URL; the session must be the vault's.</summary>
        public static MemoryVault Resolve(string url, string sessionId)
        {
            var vault = (GlobalVars.Client as Host)?.VaultByServiceUrl(url) ?? throw new InvalidOperationException("No vault service at " + url);
            if (sessionId != vault.SessionHandle) throw new UnauthorizedAccessException("Invalid session for " + url);
            return vault;
        }

        public static ALU_Tag[] GetTags(MemoryVault vault, string parentTagGuid)
        {
            bool Under(Tag t)
            {
                for (int n = 0; t != null && n <= vault.Tags.Count; t = vault.Tag(t.ParentGUID), n++)
                    if (Record.Same(t.ParentGUID, parentTagGuid)) return true;
                return false;
            }
            return vault.Tags.Where(t => string.IsNullOrEmpty(parentTagGuid) || Record.Same(t.FamilyGUID, parentTagGuid) || Under(t))
                .Select(t => new ALU_Tag { GUID = t.GUID, HRID = t.HRID, ParentTagGUID = t.ParentGUID }).ToArray();
        }

        /// <summary>Deletes the target items (or the items in a target folder's subtree) whose content type the request
        /// names, with their revisions; then the items they used whose content type is among the unused-children types
        /// and that nothing uses any more; then the target folders left empty. Done before it returns; gives the task id.</summary>
        public static string StartHierarchicalDelete(MemoryVault vault, TStartHierarchicalDeleteRequest request)
        {
            var types = new HashSet<string>(request.ContentTypes ?? new _StringList(), StringComparer.OrdinalIgnoreCase);
            var childTypes = new HashSet<string>(request.UnusedChildrenContentTypes ?? new _StringList(), StringComparer.OrdinalIgnoreCase);
            var targetFolders = new List<Folder>();
            var queue = new List<Item>();
            foreach (var target in request.Targets ?? new _HierarchicalDeleteTargets())
            {
                var folder = vault.Folder(target.GUID);
                if (folder != null)
                {
                    var subtree = vault.Folders.Where(f => vault.IsUnder(f.GUID, folder.GUID)).ToList();
                    targetFolders.AddRange(subtree);
                    queue.AddRange(vault.Items.Where(i => subtree.Any(f => Record.Same(f.GUID, i.FolderGUID))));
                }
                else if (vault.Item(target.GUID) is Item item) queue.Add(item);
            }
            queue = queue.Where(i => types.Count == 0 || types.Contains(i.ContentTypeGUID)).Distinct().ToList();
            while (queue.Count > 0)
            {
                var item = queue[0];
                queue.RemoveAt(0);
                if (!vault.Items.Remove(item)) continue;
                var revisions = vault.Revisions.Where(r => Record.Same(r.ItemGUID, item.GUID)).ToList();
                var used = vault.RevisionLinks.Where(l => revisions.Any(r => Record.Same(r.GUID, l.ParentRevisionGUID))).Select(l => vault.Revision(l.ChildRevisionGUID)?.ItemGUID).ToList();
                vault.Revisions.RemoveAll(revisions.Contains);
                vault.StateChanges.RemoveAll(c => revisions.Any(r => Record.Same(r.GUID, c.RevisionGUID)));
                vault.RevisionLinks.RemoveAll(l => revisions.Any(r => Record.Same(r.GUID, l.ParentRevisionGUID) || Record.Same(r.GUID, l.ChildRevisionGUID)));
                foreach (var child in used.Select(vault.Item).Where(c => c != null && childTypes.Contains(c.ContentTypeGUID)).Distinct())
                    if (!vault.RevisionLinks.Any(l => Record.Same(vault.Revision(l.ChildRevisionGUID)?.ItemGUID, child.GUID)) && !queue.Contains(child)) queue.Add(child);
            }
            while (targetFolders.FirstOrDefault(f => !vault.Items.Any(i => Record.Same(i.FolderGUID, f.GUID)) && !vault.Folders.Any(s => Record.Same(s.ParentGUID, f.GUID))) is Folder empty)
            {
                vault.Folders.Remove(empty);
                targetFolders.Remove(empty);
            }
            var id = Guid.NewGuid().ToString();
            lock (deletes) deletes[vault.GUID + id] = new TStatusOfHierarchicalDelete { Status = THierarchicalDeleteStatus.eHierarchicalDeleteCompleted };
            return id;
        }

        /// <summary>The status of one of the vault's delete tasks.</summary>
        public static TStatusOfHierarchicalDelete StatusOfHierarchicalDelete(MemoryVault vault, string taskId)
        {
            lock (deletes) return deletes.TryGetValue(vault.GUID + taskId, out var s) ? s : throw new ArgumentException("No hierarchical delete task " + taskId);
        }

        /// <summary>A task still running is marked cancelled; a finished one stays as it ended.</summary>
        public static void CancelHierarchicalDelete(MemoryVault vault, string taskId)
        {
            var status = StatusOfHierarchicalDelete(vault, taskId);
            if (status.Status == THierarchicalDeleteStatus.eHierarchicalDeleteRunning) status.Status = THierarchicalDeleteStatus.eHierarchicalDeleteCanceled;
        }
    }
}
