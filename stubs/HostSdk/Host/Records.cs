// Stand-in for the host program's vault records: folders, items, revisions, parameters,
// life-cycle states and their changes, tags, links and released-file folders, as plain objects
// that the in-memory vault keeps and hands out.
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;

namespace HostStandIn
{
    /// <summary>Fields every vault record has. Dates are OLE automation dates, as the host's.</summary>
    public class Record : IEDM_Record
    {
        public string GUID { get; set; } = System.Guid.NewGuid().ToString("B").ToUpperInvariant();
        public string HRID { get; set; } = string.Empty;
        public double CreatedDate { get; set; } = DateTime.Now.ToOADate();
        public string CreatedByName { get; set; } = string.Empty;
        public string CreatedByGUID { get; set; } = string.Empty;
        public double LastModifiedDate { get; set; } = DateTime.Now.ToOADate();
        public string LastModifiedByName { get; set; } = string.Empty;
        public string LastModifiedByGUID { get; set; } = string.Empty;

        public object Internal_Replicate() => MemberwiseClone();
        public void CopyTo(object argObject)
        {
            if (argObject is IEDM_Record r)
            {
                r.SetGUID(GUID); r.SetHRID(HRID);
                r.SetCreatedDate(CreatedDate); r.SetCreatedByName(CreatedByName); r.SetCreatedByGUID(CreatedByGUID);
                r.SetLastModifiedDate(LastModifiedDate); r.SetLastModifiedByName(LastModifiedByName); r.SetLastModifiedByGUID(LastModifiedByGUID);
            }
        }
        public void SetLastModifiedDate(double argValue) => LastModifiedDate = argValue;
        public void SetLastModifiedByName(string argValue) => LastModifiedByName = argValue;
        public void SetLastModifiedByGUID(string argValue) => LastModifiedByGUID = argValue;
        public void SetCreatedDate(double argValue) => CreatedDate = argValue;
        public void SetCreatedByName(string argValue) => CreatedByName = argValue;
        public void SetCreatedByGUID(string argValue) => CreatedByGUID = argValue;
        public void SetGUID(string argValue) => GUID = argValue;
        public void SetHRID(string argValue) => HRID = argValue;
        public double GetLastModifiedDate() => LastModifiedDate;
        public string GetLastModifiedByName() => LastModifiedByName;
        public string GetLastModifiedByGUID() => LastModifiedByGUID;
        public double GetCreatedDate() => CreatedDate;
        public string GetCreatedByName() => CreatedByName;
        public string GetCreatedByGUID() => CreatedByGUID;
        public string GetGUID() => GUID;
        public string GetHRID() => HRID;

        internal static bool Same(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A vault folder. Its subfolders are the vault's folders whose parent it is, by weight.</summary>
    public class Folder : Record, IULB_Folder
    {
        internal MemoryVault Vault;
        public string ParentGUID { get; set; } = string.Empty;
        public string TypeGUID { get; set; } = string.Empty;
        public int Weight { get; set; }
        public List<FolderParameter> Parameters { get; } = new List<FolderParameter>();

        public Folder SetParameter(string name, string value)
        {
            var p = Parameters.FirstOrDefault(x => Same(x.HRID, name)) ?? new FolderParameter { HRID = name, FolderGUID = GUID };
            if (!Parameters.Contains(p)) Parameters.Add(p);
            p.DefaultValue = value;
            return this;
        }

        public List<Folder> SubFolders => Vault?.Folders.Where(f => Same(f.ParentGUID, GUID)).OrderBy(f => f.Weight).ToList() ?? new List<Folder>();
        public string GetFolderTypeGUID() => TypeGUID;
        public string GetParentFolderGUID() => ParentGUID;
        public int GetWeight() => Weight;
        public int GetSubFolderCount() => SubFolders.Count;
        public IULB_Folder GetSubFolder(int argIndex) => SubFolders[argIndex];
        public int GetParameterCount() => Parameters.Count;
        public IULB_FolderParameter GetParameter(int argIndex) => Parameters[argIndex];
        public void AddFolderParameter(IULB_FolderParameter argParameter)
        {
            if (argParameter is FolderParameter p) { Parameters.RemoveAll(x => Same(x.HRID, p.HRID)); p.FolderGUID = GUID; Parameters.Add(p); }
        }
        public void RemoveFolderParameter(string argGUID) => Parameters.RemoveAll(x => Same(x.GUID, argGUID));
    }

    /// <summary>A folder parameter: its HRID is the name, its default value the value.</summary>
    public class FolderParameter : Record, IULB_FolderParameter
    {
        public string DefaultValue { get; set; } = string.Empty;
        public string FolderGUID { get; set; } = string.Empty;
        public string GetDefaultValue() => DefaultValue;
        public void SetDefaultValue(string argValue) => DefaultValue = argValue;
        public void SetFolderGUID(string argValue) => FolderGUID = argValue;
    }

    /// <summary>What items and revisions both have: a content type, a description and a folder.</summary>
    public abstract class ContentRecord : Record
    {
        public string ContentTypeGUID { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string FolderGUID { get; set; } = string.Empty;
        public string GetContentTypeGUID() => ContentTypeGUID;
        public void SetContentTypeGUID(string argValue) => ContentTypeGUID = argValue;
        public string GetDescription() => Description;
        public void SetDescription(string argValue) => Description = argValue;
        public string GetFolderGUID() => FolderGUID;
        public void SetFolderGUID(string argValue) => FolderGUID = argValue;
    }

    public class Item : ContentRecord, IULB_Item
    {
        public string LifeCycleDefinitionGUID { get; set; } = string.Empty;
        public string RevisionNamingSchemeGUID { get; set; } = string.Empty;
        public bool CanCreate { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public bool CanRead { get; set; } = true;
        public bool CanUpdate { get; set; } = true;
        /// <summary>GUIDs of the tags assigned to the item.</summary>
        public List<string> TagGUIDs { get; } = new List<string>();

        public void SetLifeCycleDefinitionGUID(string argValue) => LifeCycleDefinitionGUID = argValue;
        public void SetRevisionNamingSchemeGUID(string argValue) => RevisionNamingSchemeGUID = argValue;
        public bool GetCanCreate() => CanCreate;
        public bool GetCanDelete() => CanDelete;
        public bool GetCanRead() => CanRead;
        public bool GetCanUpdate() => CanUpdate;
        public void SetCanCreate(bool argValue) => CanCreate = argValue;
        public void SetCanDelete(bool argValue) => CanDelete = argValue;
        public void SetCanRead(bool argValue) => CanRead = argValue;
        public void SetCanUpdate(bool argValue) => CanUpdate = argValue;
    }

    /// <summary>A released file of a revision: its path below the file-type folder ("Sub/X.SchLib") and content.</summary>
    public class ReleasedFile
    {
        public TULB_ReleasedFileType Type { get; set; }
        public string Path { get; set; }
        public byte[] Content { get; set; } = new byte[0];
    }

    public class Revision : ContentRecord, IULB_ItemRevision
    {
        public string Comment { get; set; } = string.Empty;
        public string RevisionId { get; set; } = string.Empty;
        public List<string> RevisionIdLevels { get; } = new List<string>();
        public List<string> RevisionIdSeparators { get; } = new List<string>();
        public string LifeCycleStateGUID { get; set; } = string.Empty;
        public string ItemGUID { get; set; } = string.Empty;
        public string ItemHRID { get; set; } = string.Empty;
        public string ItemDescription { get; set; } = string.Empty;
        public string AncestorRevisionGUID { get; set; } = string.Empty;
        public string SourceVaultGUID { get; set; } = string.Empty;
        public string SourceGUID { get; set; } = string.Empty;
        public double ReleaseDate { get; set; }
        public List<Parameter> Parameters { get; } = new List<Parameter>();
        public List<ReleasedFile> Files { get; } = new List<ReleasedFile>();

        public Revision SetParameter(string name, string value, string type = "", double realValue = double.NaN)
        {
            Parameters.RemoveAll(p => Same(p.Name, name));
            Parameters.Add(new Parameter(name, value) { Type = type, RealValue = realValue });
            return this;
        }

        public Revision AddFile(TULB_ReleasedFileType type, string path, string text)
        {
            Files.Add(new ReleasedFile { Type = type, Path = path, Content = System.Text.Encoding.UTF8.GetBytes(text) });
            return this;
        }

        public string GetComment() => Comment;
        public void SetComment(string argValue) => Comment = argValue;
        public string GetRevisionId() => RevisionId;
        public void SetRevisionId(string argValue) => RevisionId = argValue;
        /// <summary>The revision id is the levels joined by the separators between them.</summary>
        public void AddRevisionIdLevel(string argValue) { RevisionIdLevels.Add(argValue); ComposeRevisionId(); }
        public void AddRevisionIdSeparator(string argValue) { RevisionIdSeparators.Add(argValue); ComposeRevisionId(); }
        public void ClearRevisionIdLevels() { RevisionIdLevels.Clear(); ComposeRevisionId(); }
        public void ClearRevisionIdSeparators() { RevisionIdSeparators.Clear(); ComposeRevisionId(); }
        private void ComposeRevisionId() =>
            RevisionId = string.Concat(RevisionIdLevels.Select((l, i) => (i > 0 && i - 1 < RevisionIdSeparators.Count ? RevisionIdSeparators[i - 1] : "") + l));
        public string GetLifeCycleStateGUID() => LifeCycleStateGUID;
        public void SetLifeCycleStateGUID(string argValue) => LifeCycleStateGUID = argValue;
        public string GetItemGUID() => ItemGUID;
        public void SetItemGUID(string argValue) => ItemGUID = argValue;
        public string GetItemHRID() => ItemHRID;
        public void SetItemHRID(string argValue) => ItemHRID = argValue;
        public void SetItemDescription(string argValue) => ItemDescription = argValue;
        public void SetAncestorRevisionGUID(string argValue) => AncestorRevisionGUID = argValue;
        public void SetSourceVaultGUID(string argValue) => SourceVaultGUID = argValue;
        public void SetSourceGUID(string argValue) => SourceGUID = argValue;
        public void SetReleaseDate(double argValue) => ReleaseDate = argValue;
        public string GetParameterByName(string argName) => Parameters.FirstOrDefault(p => Same(p.Name, argName))?.Value;
        public void AddParameter(IEDM_Parameter argParameter)
        {
            Parameters.RemoveAll(p => Same(p.Name, argParameter.GetParameterName()));
            Parameters.Add(new Parameter(argParameter.GetParameterName(), argParameter.GetParameterValue())
            {
                Type = argParameter.GetParameterType(), RealValue = argParameter.GetParameterRealValue(), IsSystem = argParameter.GetIsSystemParameter()
            });
        }
    }

    /// <summary>A revision parameter; a typed one has a type GUID and, when numeric, a real value (NaN when not).</summary>
    public class Parameter : Record, IEDM_Parameter
    {
        public Parameter(string name, string value) { Name = name; Value = value; }
        public string Name { get; set; }
        public string Value { get; set; }
        public double RealValue { get; set; } = double.NaN;
        public string Type { get; set; } = string.Empty;
        public bool IsSystem { get; set; }
        /// <summary>A dynamic parameter is reported apart by the parameter-name search.</summary>
        public bool IsDynamic { get; set; }
        public void SetParameterName(string argValue) => Name = argValue;
        public void SetParameterValue(string argValue) => Value = argValue;
        public string GetParameterName() => Name;
        public string GetParameterValue() => Value;
        public void SetParameterRealValue(double argValue) => RealValue = argValue;
        public double GetParameterRealValue() => RealValue;
        public void SetParameterType(string argValue) => Type = argValue;
        public string GetParameterType() => Type;
        public void SetIsSystemParameter(bool argValue) => IsSystem = argValue;
        public bool GetIsSystemParameter() => IsSystem;
    }

    /// <summary>A life-cycle definition and its states.</summary>
    public class LifeCycleDefinition : Record
    {
        internal MemoryVault Vault;
        public List<LifeCycleState> States { get; } = new List<LifeCycleState>();

        /// <summary>Adds a state; the first one added is the initial state unless another is marked so.</summary>
        public LifeCycleState AddState(string hrid, string textColor = "", bool? initial = null, bool applicable = true)
        {
            var s = new LifeCycleState { HRID = hrid, TextColor = textColor, DefinitionGUID = GUID, IsInitial = initial ?? States.Count == 0, IsApplicable = applicable };
            States.Add(s);
            return s;
        }
    }

    public class LifeCycleState : Record, IULB_LifeCycleState
    {
        public string TextColor { get; set; } = string.Empty;
        public string DefinitionGUID { get; set; } = string.Empty;
        public bool IsInitial { get; set; }
        public bool IsApplicable { get; set; } = true;
        public string GetTextColor() => TextColor;
        public string GetDefinitionGUID() => DefinitionGUID;
        public bool GetIsInitialState() => IsInitial;
        public bool GetIsApplicable() => IsApplicable;
    }

    /// <summary>A revision's move into a life-cycle state, with the note given.</summary>
    public class LifeCycleStateChange : Record, IULB_LifeCycleStateChange
    {
        public string RevisionGUID { get; set; } = string.Empty;
        public string Note { get; set; } = string.Empty;
        public string GetItemRevisionGUID() => RevisionGUID;
        public string GetNote() => Note;
    }

    /// <summary>A tag in a tag family; tags form a tree through ParentGUID.</summary>
    public class Tag : Record, IULB_Tag
    {
        public string FamilyGUID { get; set; } = string.Empty;
        public string ParentGUID { get; set; } = string.Empty;
        public bool Obsolete { get; set; }
    }

    public class ItemTag : Record, IULB_ItemTag
    {
        public string ItemGUID { get; set; } = string.Empty;
        public string TagGUID { get; set; } = string.Empty;
        public void SetItemGUID(string argValue) => ItemGUID = argValue;
        public void SetTagGUID(string argValue) => TagGUID = argValue;
    }

    /// <summary>A move request: the record's GUID goes under ParentGUID (empty: the vault root).</summary>
    public class MoveRecord : Record, IULB_MoveRecord
    {
        public string ParentGUID { get; set; } = string.Empty;
        public void SetParentGUID(string argValue) => ParentGUID = argValue;
    }

    /// <summary>A parent revision uses a child revision; the HRID names the use (a designator, "ComponentTemplate").</summary>
    public class RevisionLink : Record, IULB_ItemRevisionLink
    {
        public string ParentRevisionGUID { get; set; } = string.Empty;
        public string ChildRevisionGUID { get; set; } = string.Empty;
        public string GetParentItemRevisionGUID() => ParentRevisionGUID;
    }

    public class DataFile : Record, IULB_DataFile { }

    /// <summary>A folder of released files, named by its HRID.</summary>
    public class DataFolder : Record, IULB_DataFolder
    {
        public List<DataFolder> Folders { get; } = new List<DataFolder>();
        public List<DataFile> Files { get; } = new List<DataFile>();
        public int GetFolderCount() => Folders.Count;
        public IULB_DataFolder GetFolder(int argIndex) => Folders[argIndex];
        public int GetFileCount() => Files.Count;
        public IULB_DataFile GetFile(int argIndex) => Files[argIndex];
    }

    /// <summary>The signed-in user. Licence and feature-permission questions answer no.</summary>
    public sealed class User : Record, IEDM_User
    {
        public bool IsFeatureAllowed(string argFeatureName) => false;
        public bool IsSuffixedFeatureAllowed(string argFeatureName) => false;
    }
}
