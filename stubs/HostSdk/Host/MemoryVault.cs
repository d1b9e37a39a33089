// Stand-in for a vault of the host program: an in-memory vault that a caller fills through the
// Add* methods and that answers the vault interface from that content (lookups, folder tree,
// searches, moves, tag assignment, life-cycle states, links).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DXP;

namespace HostStandIn
{
    public sealed class MemoryVault : IEDMS_Vault
    {
        public MemoryVault(string name, string guid = null)
        {
            Name = name;
            GUID = guid ?? Guid.NewGuid().ToString().ToUpperInvariant();
            ServiceUrl = "http://localhost/vault/" + GUID;
        }

        public string GUID { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Hidden { get; set; }
        public string ServiceUrl { get; set; }
        public string SessionHandle { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>What the server supports (IsFeatureSupported, the service's VaultInfo parameters).</summary>
        public HashSet<string> Features { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public User User { get; } = new User { HRID = Environment.UserName };
        /// <summary>Milliseconds after which asynchronous calls finish on a worker thread; 0: before they return.</summary>
        public int CallbackDelay { get; set; }
        /// <summary>Content-type names by GUID ("Component"), for the ContentType search field.</summary>
        public Dictionary<string, string> ContentTypes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The tag family whose tag gives an item its ComponentType search field.</summary>
        public string ComponentTypeTagFamily { get; set; } = "4D9E8D0B-5C9B-43FD-8668-DD6BDD97C109";

        public List<Folder> Folders { get; } = new List<Folder>();
        public List<Item> Items { get; } = new List<Item>();
        public List<Revision> Revisions { get; } = new List<Revision>();
        public List<LifeCycleDefinition> LifeCycleDefinitions { get; } = new List<LifeCycleDefinition>();
        public List<LifeCycleStateChange> StateChanges { get; } = new List<LifeCycleStateChange>();
        public List<Tag> Tags { get; } = new List<Tag>();
        public List<RevisionLink> RevisionLinks { get; } = new List<RevisionLink>();
        /// <summary>What was moved to the trash (soft deletion): folders, items and their revisions.</summary>
        public List<Record> Trash { get; } = new List<Record>();

        #region Filling

        public Folder AddFolder(string hrid, Folder parent = null, string typeGuid = "", string guid = null)
        {
            var f = new Folder { Vault = this, HRID = hrid, ParentGUID = parent?.GUID ?? string.Empty, TypeGUID = typeGuid ?? string.Empty, Weight = Folders.Count };
            if (guid != null) f.GUID = guid;
            Folders.Add(f);
            return f;
        }

        public LifeCycleDefinition AddLifeCycleDefinition(string hrid)
        {
            var d = new LifeCycleDefinition { Vault = this, HRID = hrid };
            LifeCycleDefinitions.Add(d);
            return d;
        }

        public Item AddItem(string hrid, Folder folder, string contentTypeGuid, LifeCycleDefinition lifeCycle = null, string description = "")
        {
            var i = new Item { HRID = hrid, FolderGUID = folder?.GUID ?? string.Empty, ContentTypeGUID = contentTypeGuid ?? string.Empty,
                               LifeCycleDefinitionGUID = lifeCycle?.GUID ?? string.Empty, Description = description ?? string.Empty, CreatedByName = User.HRID };
            Items.Add(i);
            return i;
        }

        /// <summary>Stores a new revision of the item: HRID "item-revisionId", in the item's folder, in the given state
        /// (default: the initial state of the item's life cycle), after the item's latest revision.</summary>
        public Revision AddRevision(Item item, string revisionId, LifeCycleState state = null, string comment = "", string guid = null)
        {
            state = state ?? LifeCycleDefinitions.FirstOrDefault(d => Record.Same(d.GUID, item.LifeCycleDefinitionGUID))?.States.FirstOrDefault(s => s.IsInitial);
            var r = new Revision
            {
                HRID = item.HRID + "-" + revisionId, RevisionId = revisionId, ItemGUID = item.GUID, ItemHRID = item.HRID, ItemDescription = item.Description,
                Description = item.Description, FolderGUID = item.FolderGUID, ContentTypeGUID = item.ContentTypeGUID, Comment = comment ?? string.Empty,
                LifeCycleStateGUID = state?.GUID ?? string.Empty, AncestorRevisionGUID = LatestRevision(item.GUID)?.GUID ?? string.Empty,
                SourceVaultGUID = GUID, ReleaseDate = DateTime.Now.ToOADate(), CreatedByName = User.HRID, CreatedByGUID = User.GUID
            };
            if (guid != null) r.GUID = guid;
            Revisions.Add(r);
            return r;
        }

        /// <summary>Moves a revision into a state and records the change with its note.</summary>
        public LifeCycleStateChange ChangeState(Revision revision, LifeCycleState state, string note = "")
        {
            revision.LifeCycleStateGUID = state.GUID;
            var c = new LifeCycleStateChange { HRID = state.HRID, RevisionGUID = revision.GUID, Note = note ?? string.Empty, CreatedByName = User.HRID };
            StateChanges.Add(c);
            return c;
        }

        public Tag AddTag(string familyGuid, string hrid, Tag parent = null, string guid = null)
        {
            var t = new Tag { FamilyGUID = familyGuid, HRID = hrid, ParentGUID = parent?.GUID ?? string.Empty };
            if (guid != null) t.GUID = guid;
            Tags.Add(t);
            return t;
        }

        /// <summary>The parent revision uses the child revision; hrid names the use.</summary>
        public RevisionLink AddLink(Revision parent, Revision child, string hrid)
        {
            var l = new RevisionLink { HRID = hrid, ParentRevisionGUID = parent.GUID, ChildRevisionGUID = child.GUID };
            RevisionLinks.Add(l);
            return l;
        }

        #endregion

        #region Queries on the content

        public Folder Folder(string guid) => Folders.FirstOrDefault(f => Record.Same(f.GUID, guid));
        public Item Item(string guid) => Items.FirstOrDefault(i => Record.Same(i.GUID, guid));
        public Revision Revision(string guid) => Revisions.FirstOrDefault(r => Record.Same(r.GUID, guid));
        public Tag Tag(string guid) => Tags.FirstOrDefault(t => Record.Same(t.GUID, guid));
        public IEnumerable<LifeCycleState> States => LifeCycleDefinitions.SelectMany(d => d.States);
        public Revision LatestRevision(string itemGuid) => Revisions.LastOrDefault(r => Record.Same(r.ItemGUID, itemGuid));

        /// <summary>Folder HRIDs from the root down, joined with '\'.</summary>
        public string FolderPath(string folderGuid)
        {
            var parts = new List<string>();
            for (var f = Folder(folderGuid); f != null && parts.Count <= Folders.Count; f = Folder(f.ParentGUID)) parts.Insert(0, f.HRID);
            return string.Join("\\", parts);
        }

        /// <summary>Whether the folder is the ancestor or lies below it.</summary>
        public bool IsUnder(string folderGuid, string ancestorGuid)
        {
            for (var f = Folder(folderGuid); f != null; f = Folder(f.ParentGUID))
                if (Record.Same(f.GUID, ancestorGuid)) return true;
            return false;
        }

        /// <summary>The tag path of the item's component type ("Parts\Resistors\"), or empty.</summary>
        public string ComponentTypePath(Item item)
        {
            var tag = item.TagGUIDs.Select(Tag).FirstOrDefault(t => t != null && Record.Same(t.FamilyGUID, ComponentTypeTagFamily));
            string path = string.Empty;
            for (int n = 0; tag != null && n <= Tags.Count; tag = Tag(tag.ParentGUID), n++) path = tag.HRID + "\\" + path;
            return path;
        }

        /// <summary>The revision's released files as data folders: one per file type ("Released", "Design", "BOM", "Images").</summary>
        public DataFoldersResult GetReleasedDataFolders(string revisionGuid)
        {
            var result = new DataFoldersResult();
            var revision = Revision(revisionGuid);
            if (revision == null) { result.Result.SetError("Item revision not found: " + revisionGuid); return result; }
            foreach (var group in revision.Files.GroupBy(f => f.Type))
            {
                var top = new DataFolder { HRID = Host.FileTypeFolder(group.Key) };
                foreach (var file in group)
                {
                    var parts = file.Path.Split('/', '\\');
                    var folder = top;
                    foreach (var part in parts.Take(parts.Length - 1))
                    {
                        var sub = folder.Folders.FirstOrDefault(x => x.HRID == part);
                        if (sub == null) folder.Folders.Add(sub = new DataFolder { HRID = part });
                        folder = sub;
                    }
                    folder.Files.Add(new DataFile { HRID = parts.Last() });
                }
                result.DataFolders.Add(top);
            }
            return result;
        }

        #endregion

        #region IEDMS_Vault

        public string GetVaultGUID() => GUID;
        public string GetHRID() => Name;
        public bool GetEnabled() => Enabled;
        public bool GetIsHidden() => Hidden;
        public string GetSessionHandle() => SessionHandle;
        public string GetServiceURL() => ServiceUrl;
        public IEDM_User GetUserDetails() => User;
        public bool IsAdminUser { get; set; }
        public string VaultTypeID { get; set; } = string.Empty;
        public bool GetIsAdminUser() => IsAdminUser;
        public string GetVaultTypeID() => VaultTypeID;
        public bool IsFeatureSupported(string argFeatureName) => Features.Contains(argFeatureName ?? string.Empty);

        public IULB_Folder FolderByGUID(string argGUID) => Folder(argGUID);
        public IULB_Item ItemByGUID(string argGUID) => Item(argGUID);
        public IULB_ItemRevision ItemRevisionByGUID(string argGUID) => Revision(argGUID);
        public IULB_LifeCycleState LifeCycleStateByGUID(string argGUID) => States.FirstOrDefault(s => Record.Same(s.GUID, argGUID));

        public IInterfaceList CreateInterfaceList() => new InterfaceList();
        public IEDM_AsyncContext CreateAsyncContext() => new AsyncContext();
        public IEDM_AsyncResultList CreateAsyncResultList() => new AsyncResultList();
        public IULB_Item CreateItem() => new Item();
        public IULB_ItemRevision CreateItemRevision() => new Revision();
        public IULB_MoveRecord CreateMoveRecord() => new MoveRecord();
        public IULB_ItemTag CreateItemTag() => new ItemTag();
        public IULB_FolderParameter CreateFolderParameter() => new FolderParameter();

        /// <summary>The root folders; the tree hangs below them.</summary>
        public IULB_FoldersResult GetAllFolders(TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var result = new FoldersResult();
            foreach (var f in Folders.Where(f => Folder(f.ParentGUID) == null).OrderBy(f => f.Weight)) result.Folders.Add(f);
            return result.Finish<FoldersResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>The folders named in a list of GUIDs (separated by ';', '|' or ','), with their subtrees when recursive.</summary>
        public IULB_FoldersResult GetFoldersByGUID(string argGUIDs, bool argRecursive, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var result = new FoldersResult();
            foreach (var guid in (argGUIDs ?? "").Split(new[] { ';', '|', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var f = Folder(guid.Trim());
                if (f == null) { result.Result.Add(guid.Trim(), "Folder not found: " + guid.Trim()); continue; }
                result.Result.Add(f.GUID, null);
                result.Folders.Add(f);
                if (argRecursive) foreach (var d in Folders.Where(d => d != f && IsUnder(d.GUID, f.GUID))) result.Folders.Add(d);
            }
            return result.Finish<FoldersResult>(argCallback, argContext, CallbackDelay);
        }

        public IULB_LifeCycleStatesResult GetAllLifeCycleStates(TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext = null)
        {
            var result = new LifeCycleStatesResult { Vault = GUID };
            foreach (var s in States) result.States.Add(s);
            return result.Finish<LifeCycleStatesResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>The family's tags; obsolete ones only with EDMSVaultFlag_IncludeObsolete.</summary>
        public IULB_TagsResult GetTagsForTagFamily(string argTagFamilyGUID, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var result = new TagsResult();
            bool obsolete = argFlags != null && argFlags.Contains(TEDMS_VaultFlag.EDMSVaultFlag_IncludeObsolete);
            foreach (var t in Tags.Where(t => Record.Same(t.FamilyGUID, argTagFamilyGUID) && (obsolete || !t.Obsolete))) result.Tags.Add(t);
            return result.Finish<TagsResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>Revisions matching every non-empty argument; their items with eedmsGetOption_GetItems; their state changes.</summary>
        public IULB_ItemsResult SearchItems(string argItemHRID, string argItemGUID, string argContentTypeGUID, string argFolderGUID,
            string argRevisionGUID, string argRevisionHRID, string argLifeCycleStateGUID, int argMaxCount,
            TEDMS_GetOptionSet argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            bool Fits(string arg, string value) => string.IsNullOrEmpty(arg) || Record.Same(arg, value);
            var revisions = Revisions.Where(r => Fits(argItemHRID, r.ItemHRID) && Fits(argItemGUID, r.ItemGUID) && Fits(argContentTypeGUID, r.ContentTypeGUID)
                && Fits(argFolderGUID, r.FolderGUID) && Fits(argRevisionGUID, r.GUID) && Fits(argRevisionHRID, r.HRID) && Fits(argLifeCycleStateGUID, r.LifeCycleStateGUID));
            if (argMaxCount > 0) revisions = revisions.Take(argMaxCount);
            var result = new ItemsResult();
            foreach (var r in revisions)
            {
                result.Revisions.Add(r);
                foreach (var c in StateChanges.Where(c => Record.Same(c.RevisionGUID, r.GUID))) result.StateChanges.Add(c);
                var item = Item(r.ItemGUID);
                if (item != null && argOptions != null && argOptions.Contains(TEDMS_GetOption.eedmsGetOption_GetItems) && result.Items.IndexOf(item) < 0) result.Items.Add(item);
            }
            return result.Finish<ItemsResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>Links whose parent is among the parent GUIDs and child among the child GUIDs ('|'-separated; empty: any).</summary>
        public IULB_ItemRevisionLinksResult GetItemRevisionLinks(string argParentRevisionGUIDs, string argChildRevisionGUIDs, TEDMS_VaultFlagSet argFlags)
        {
            var parents = Split(argParentRevisionGUIDs);
            var children = Split(argChildRevisionGUIDs);
            var result = new RevisionLinksResult();
            foreach (var l in RevisionLinks.Where(l => (parents.Count == 0 || parents.Contains(l.ParentRevisionGUID)) && (children.Count == 0 || children.Contains(l.ChildRevisionGUID))))
                result.Links.Add(l);
            return result.Finish<RevisionLinksResult>(null, null);
        }

        private static HashSet<string> Split(string guids) =>
            new HashSet<string>((guids ?? "").Split(new[] { '|', ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()), StringComparer.OrdinalIgnoreCase);

        /// <summary>Revision and item rows that match the options' condition, a page of them from the offset.</summary>
        public IEDM_AsyncRawSearchResult RawSearchVault(IEDM_RawSearchOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback = null, IEDM_AsyncContext argContext = null)
        {
            var options = argOptions as RawSearchOptions ?? new RawSearchOptions();
            var hits = AllRows().Where(row => options.Root == null || options.Root.Matches(row)).ToList();
            var result = new AsyncSearchResult();
            result.Result.TotalHits = hits.Count;
            result.Result.Rows.AddRange(hits.Skip(Math.Max(0, options.Offset)).Take(Math.Max(0, options.PageSize)));
            return result.Finish<AsyncSearchResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>The stored names of the parameters that the matching revisions carry.</summary>
        public IEDM_AsyncRawSearchParametersResult RawSearchParametersVault(IEDM_RawSearchBaseOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var root = (argOptions as RawSearchOptions)?.Root;
            var result = new AsyncParameterNamesResult();
            foreach (var p in Revisions.Where(r => root == null || root.Matches(RevisionRow(r))).SelectMany(r => r.Parameters))
            {
                var list = p.IsDynamic ? result.Result.DynamicNames : result.Result.Names;
                var name = SearchNames.Encode(p.Name);
                if (!list.Contains(name)) list.Add(name);
            }
            return result.Finish<AsyncParameterNamesResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>Facet search over the revisions ("*" or text they contain), filtered by the options' filter. It gives the
        /// revision rows for the item class (or no class), and for instance data one row per stored parameter name.</summary>
        public IEDM_AsyncSearchResult SearchVault(string argQuery, IEDM_SearchOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var options = argOptions as SearchOptions ?? new SearchOptions();
            var query = (argQuery ?? "").Trim();
            var revisions = Revisions.Select(r => new { r, row = RevisionRow(r) })
                .Where(x => (query == "" || query == "*" || x.row.Values.Any(v => v.Value.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)) && options.Matches(x.row)).ToList();
            var rows = new List<SearchRow>();
            if (options.ObjectClasses.Count == 0 || options.ObjectClasses.Contains(TEDM_ObjectClass.EDM_OC_ULB_Item)) rows.AddRange(revisions.Select(x => x.row));
            if (options.ObjectClasses.Contains(TEDM_ObjectClass.EDM_OBJ_INSTANCE_DATA))
                foreach (var name in revisions.SelectMany(x => x.r.Parameters).Select(p => SearchNames.Encode(p.Name)).Distinct())
                    rows.Add(new SearchRow { GUID = name, HRID = name, ObjectClass = TEDM_ObjectClass.EDM_OBJ_INSTANCE_DATA });
            var result = new AsyncSearchResult();
            result.Result.TotalHits = rows.Count;
            result.Result.Rows.AddRange(rows.Take(Math.Max(0, options.PageSize)));
            return result.Finish<AsyncSearchResult>(argCallback, argContext, CallbackDelay);
        }

        /// <summary>Moves folders (under another folder or to the root) or items (into a folder, with their revisions).</summary>
        public IEDM_AsyncBasicResult MoveObjects(IInterfaceList argMoveRecords, TEDM_ObjectClass argObjectClass, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var result = new BasicResult();
            for (int i = 0; i < (argMoveRecords?.GetCount() ?? 0); i++)
            {
                var move = argMoveRecords.Get(i) as IULB_MoveRecord;
                var target = (move as MoveRecord)?.ParentGUID ?? string.Empty;
                result.Result.Add(move?.GetGUID(), move == null ? "Not a move record." : argObjectClass == TEDM_ObjectClass.EDM_OC_ULB_Folder ? MoveFolder(move.GetGUID(), target) : MoveItem(move.GetGUID(), target));
            }
            return result.Finish<BasicResult>(argCallback, argContext, CallbackDelay);
        }

        private string MoveFolder(string guid, string target)
        {
            var folder = Folder(guid);
            if (folder == null) return "Folder not found: " + guid;
            if (!string.IsNullOrEmpty(target) && Folder(target) == null) return "Target folder not found: " + target;
            if (IsUnder(target, guid)) return "A folder cannot be moved into itself or its subfolders.";
            if (Folders.Any(f => f != folder && Record.Same(f.ParentGUID, target) && Record.Same(f.HRID, folder.HRID)))
                return "A folder named '" + folder.HRID + "' already exists there.";
            folder.ParentGUID = target ?? string.Empty;
            folder.LastModifiedDate = DateTime.Now.ToOADate();
            return null;
        }

        private string MoveItem(string guid, string target)
        {
            var item = Item(guid);
            if (item == null) return "Item not found: " + guid;
            if (Folder(target) == null) return "Target folder not found: " + target;
            item.FolderGUID = Folder(target).GUID;
            item.LastModifiedDate = DateTime.Now.ToOADate();
            foreach (var r in Revisions.Where(r => Record.Same(r.ItemGUID, guid))) r.FolderGUID = item.FolderGUID;
            return null;
        }

        /// <summary>Gives items tags; a tag replaces the item's tag of the same family.</summary>
        public IULB_ItemTagsResult AssignItemTags(IInterfaceList argItemTags, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext)
        {
            var result = new ItemTagsResult();
            for (int i = 0; i < (argItemTags?.GetCount() ?? 0); i++)
            {
                var it = argItemTags.Get(i) as ItemTag;
                var item = Item(it?.ItemGUID);
                var tag = Tag(it?.TagGUID);
                string error = item == null ? "Item not found: " + it?.ItemGUID : tag == null ? "Tag not found: " + it?.TagGUID : null;
                if (error == null)
                {
                    item.TagGUIDs.RemoveAll(g => Record.Same(Tag(g)?.FamilyGUID, tag.FamilyGUID));
                    item.TagGUIDs.Add(tag.GUID);
                }
                result.Result.Add(it?.ItemGUID, error);
            }
            return result.Finish<ItemTagsResult>(argCallback, argContext, CallbackDelay);
        }

        #endregion

        #region Search rows

        private IEnumerable<SearchRow> AllRows() => Revisions.Select(RevisionRow).Concat(Items.Select(ItemRow));

        private SearchRow ItemRow(Item item)
        {
            var row = new SearchRow { GUID = item.GUID, HRID = item.HRID };
            row.Set("Id", "i_" + item.GUID);
            row.Set("ItemGUID", item.GUID);
            row.Set("ItemHRID", item.HRID);
            row.Set("Description", item.Description);
            AddCommon(row, item, item.FolderGUID);
            return row;
        }

        private void AddCommon(SearchRow row, Item item, string folderGuid)
        {
            row.Set("FolderGUID", folderGuid);
            row.Set("FolderFullPath", FolderPath(folderGuid));
            row.Set("ContentTypeGUID", item?.ContentTypeGUID);
            row.Set("ContentType", item != null && ContentTypes.TryGetValue(item.ContentTypeGUID ?? "", out var ct) ? ct : string.Empty);
            row.Set("ComponentType", item == null ? string.Empty : ComponentTypePath(item));
            row.Set("RevisionNamingSchemeGUID", item?.RevisionNamingSchemeGUID);
            row.Set("AccessRights", item == null ? "" : ((item.CanRead ? 1 : 0) | (item.CanUpdate ? 2 : 0) | (item.CanCreate ? 4 : 0) | (item.CanDelete ? 8 : 0)).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A revision as the search reports it: its fields, then its parameters by name, then "RP_COUNT" and
        /// "RP_n" = stored name + ':' + value; typed parameters (those with a type) apart.</summary>
        public SearchRow RevisionRow(Revision r)
        {
            var item = Item(r.ItemGUID);
            var state = LifeCycleStateByGUID(r.LifeCycleStateGUID);
            var row = new SearchRow { GUID = r.GUID, HRID = r.HRID, CreatedDate = r.CreatedDate, CreatedByName = r.CreatedByName, CreatedByGUID = r.CreatedByGUID,
                                      LastModifiedDate = r.LastModifiedDate, LastModifiedByName = r.LastModifiedByName, LastModifiedByGUID = r.LastModifiedByGUID };
            row.Set("Id", "r_" + r.GUID);
            row.Set("ItemGUID", r.ItemGUID);
            row.Set("ItemHRID", r.ItemHRID);
            row.Set("ItemDescription", item?.Description ?? r.ItemDescription);
            row.Set("Description", r.Description);
            row.Set("Comment", r.Comment);
            row.Set("RevisionId", r.RevisionId);
            row.Set("AncestorRevisionGUID", r.AncestorRevisionGUID);
            row.Set("LifeCycleStateGUID", r.LifeCycleStateGUID);
            row.Set("LifeCycle", state?.GetHRID());
            row.Set("LatestRevision", LatestRevision(r.ItemGUID) == r ? "1" : "0");
            row.Set("ReleaseDate", r.ReleaseDate == 0 ? "" : DateTime.FromOADate(r.ReleaseDate).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            row.Set("CreatedBy", r.CreatedByName);
            row.Set("SourceVaultGUID", r.SourceVaultGUID);
            row.Set("SourceGUID", r.SourceGUID);
            AddCommon(row, item, r.FolderGUID);
            foreach (var p in r.Parameters) row.Set(p.Name, p.Value);
            row.Set("RP_COUNT", r.Parameters.Count.ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < r.Parameters.Count; i++) row.Set("RP_" + i, SearchNames.Encode(r.Parameters[i].Name) + ":" + r.Parameters[i].Value);
            row.Typed.AddRange(r.Parameters.Where(p => !string.IsNullOrEmpty(p.Type)));
            return row;
        }

        #endregion
    }
}
