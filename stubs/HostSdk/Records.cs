// Stand-in for the host program's SDK: vault records (items, revisions, folders, files, life-cycle
// states, tags, links) and the result objects that carry them.
namespace DXP
{
    public interface IEDM_Object
    {
        object Internal_Replicate();
        void CopyTo(object argObject);
    }

    public interface IEDM_Record : IEDM_Object
    {
        void SetLastModifiedDate(double argValue);
        void SetLastModifiedByName(string argValue);
        void SetLastModifiedByGUID(string argValue);
        void SetCreatedDate(double argValue);
        void SetCreatedByName(string argValue);
        void SetCreatedByGUID(string argValue);
        void SetGUID(string argValue);
        void SetHRID(string argValue);
        double GetLastModifiedDate();
        string GetLastModifiedByName();
        string GetLastModifiedByGUID();
        double GetCreatedDate();
        string GetCreatedByName();
        string GetCreatedByGUID();
        string GetGUID();
        string GetHRID();
    }

    public interface IEDM_ShareableRecord : IEDM_Record
    {
        bool GetCanCreate();
        bool GetCanDelete();
        bool GetCanRead();
        bool GetCanUpdate();
        void SetCanCreate(bool argValue);
        void SetCanDelete(bool argValue);
        void SetCanRead(bool argValue);
        void SetCanUpdate(bool argValue);
    }

    public interface IEDM_Parameter : IEDM_Record
    {
        void SetParameterName(string argValue);
        void SetParameterValue(string argValue);
        string GetParameterName();
        string GetParameterValue();
        void SetParameterRealValue(double argValue);
        double GetParameterRealValue();
        void SetParameterType(string argValue);
        string GetParameterType();
        void SetIsSystemParameter(bool argValue);
        bool GetIsSystemParameter();
    }

    public interface IEDM_Result : IEDM_Object
    {
        void SetMessage(string argValue);
        void SetSuccess(bool argValue);
        string GetMessage();
        bool GetSuccess();
        void SetError(string argMessage);
        void SetFaultCode(string argValue);
        string GetFaultCode();
    }

    public interface IEDM_RecordResult : IEDM_Result
    {
        void SetGUID(string argValue);
        string GetGUID();
    }

    public interface IEDM_RecordResultList : IEDM_Result
    {
        int GetRecordsCount();
        object Internal_GetRecord(int argIndex);
        void ClearRecords();
        object Internal_AddRecord();
        void DeleteRecord(int argIndex);
        int GetFirstErrorIndex();
        string GetFirstErrorMessage();
    }

    public static class IEDM_RecordResultListHelper
    {
        public static IEDM_RecordResult GetRecord(this IEDM_RecordResultList l, int i) => l.Internal_GetRecord(i) as IEDM_RecordResult;
        public static IEDM_RecordResult AddRecord(this IEDM_RecordResultList l) => l.Internal_AddRecord() as IEDM_RecordResult;
    }

    public interface IULB_Item : IEDM_ShareableRecord
    {
        string GetContentTypeGUID();
        void SetContentTypeGUID(string argValue);
        void SetDescription(string argValue);
        string GetFolderGUID();
        void SetFolderGUID(string argValue);
        void SetLifeCycleDefinitionGUID(string argValue);
        void SetRevisionNamingSchemeGUID(string argValue);
    }

    public interface IULB_ItemRevision : IEDM_Record
    {
        string GetDescription();
        void SetDescription(string argValue);
        string GetComment();
        void SetComment(string argValue);
        string GetContentTypeGUID();
        void SetContentTypeGUID(string argValue);
        string GetRevisionId();
        void SetRevisionId(string argValue);
        void AddRevisionIdLevel(string argValue);
        void AddRevisionIdSeparator(string argValue);
        void ClearRevisionIdLevels();
        void ClearRevisionIdSeparators();
        string GetLifeCycleStateGUID();
        void SetLifeCycleStateGUID(string argValue);
        string GetFolderGUID();
        void SetFolderGUID(string argValue);
        string GetItemGUID();
        void SetItemGUID(string argValue);
        string GetItemHRID();
        void SetItemHRID(string argValue);
        void SetItemDescription(string argValue);
        void SetAncestorRevisionGUID(string argValue);
        void SetSourceVaultGUID(string argValue);
        void SetSourceGUID(string argValue);
        void SetReleaseDate(double argValue);
        void AddParameter(IEDM_Parameter argParameter);
        string GetParameterByName(string argName);
    }

    public interface IULB_LifeCycleState : IEDM_Record
    {
        string GetTextColor();
        string GetDefinitionGUID();
        bool GetIsInitialState();
        bool GetIsApplicable();
    }

    public interface IULB_LifeCycleStateChange : IEDM_Record
    {
        string GetItemRevisionGUID();
        string GetNote();
    }

    public interface IULB_FolderParameter : IEDM_Record
    {
        string GetDefaultValue();
        void SetDefaultValue(string argValue);
        void SetFolderGUID(string argValue);
    }

    public interface IULB_Folder : IEDM_Record
    {
        string GetFolderTypeGUID();
        string GetParentFolderGUID();
        int GetWeight();
        int GetSubFolderCount();
        IULB_Folder GetSubFolder(int argIndex);
        int GetParameterCount();
        IULB_FolderParameter GetParameter(int argIndex);
        void AddFolderParameter(IULB_FolderParameter argParameter);
        void RemoveFolderParameter(string argGUID);
    }

    public static class IULB_FolderHelper
    {
        public static IULB_Folder GetSubFolder(IULB_Folder f, int i) => f.GetSubFolder(i);
        public static IULB_FolderParameter GetParameter(IULB_Folder f, int i) => f.GetParameter(i);

        /// <summary>The folder with the given GUID in the subtree under f (f included), or null.</summary>
        public static IULB_Folder FindFolder(IULB_Folder f, string guid)
        {
            if (f == null) return null;
            if (string.Equals(f.GetGUID(), guid, System.StringComparison.OrdinalIgnoreCase)) return f;
            for (int i = 0; i < f.GetSubFolderCount(); i++)
            {
                var found = FindFolder(f.GetSubFolder(i), guid);
                if (found != null) return found;
            }
            return null;
        }
    }

    public interface IULB_DataFile : IEDM_Record { }

    public interface IULB_DataFolder : IEDM_Record
    {
        int GetFolderCount();
        IULB_DataFolder GetFolder(int argIndex);
        int GetFileCount();
        IULB_DataFile GetFile(int argIndex);
    }

    public interface IULB_Tag : IEDM_Record { }

    public interface IULB_ItemTag : IEDM_Record
    {
        void SetItemGUID(string argValue);
        void SetTagGUID(string argValue);
    }

    public interface IULB_MoveRecord : IEDM_Record
    {
        void SetParentGUID(string argValue);
    }

    public interface IULB_ItemLink : IEDM_Record { }

    public interface IULB_ItemRevisionLink : IEDM_Record
    {
        string GetParentItemRevisionGUID();
    }

    public interface IULB_ItemRevisionNode
    {
        int GetItemRevisionLinkCount();
        IULB_ItemRevisionLink GetItemRevisionLink(int argIndex);
        string GetItemRevisionVaultGUID();
        IULB_ItemRevision GetItemRevision();
        int GetNodeCount();
        IULB_ItemRevisionNode GetNode(int argIndex);
    }

    public static class IULB_ItemRevisionNodeHelper
    {
        public static IULB_ItemRevisionLink GetItemRevisionLink(IULB_ItemRevisionNode n, int i) => n.GetItemRevisionLink(i);
        public static IULB_ItemRevision GetItemRevision(IULB_ItemRevisionNode n) => n.GetItemRevision();
    }

    public interface IULB_RevisionNameLevel
    {
        int GetLevel();
        string GetSequence();
        int GetMinimumWidth();
        string GetSeparator();
    }

    public interface IULB_RevisionNamingScheme : IEDM_Record
    {
        int GetLevelCount();
        IULB_RevisionNameLevel GetLevel(int argIndex);
    }

    public enum TULB_ReleasedFileType
    {
        eULB_RFT_Release,
        eULB_RFT_Design,
        eULB_RFT_BOM,
        eULB_RFT_Image
    }
}
