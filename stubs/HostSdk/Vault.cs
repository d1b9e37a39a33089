// Stand-in for the host program's SDK: the vault interface, its asynchronous calls and results,
// the vault manager, the user record and the flag sets passed to vault calls.
namespace DXP
{
    public enum TEDMS_VaultFlag
    {
        EDMSVaultFlag_None,
        EDMSVaultFlag_IncludeObsolete,
        eEDMVF_Default,
        eEDMVF_ForceRefresh,
        EDMS_VAULT_FLAG_FLAT_VALUES_MVP_SEARCH,
        edmsVltFlag_Find,
        edmsVltFlag_User
    }

    public class TEDMS_VaultFlagSet : DelphiSet<TEDMS_VaultFlag>
    {
        public TEDMS_VaultFlagSet(params TEDMS_VaultFlag[] values) : base(values) { }
    }

    public enum TEDMS_GetOption
    {
        eedmsGetOption_GetItems,
        ekGetMinimum,
        ekGetLatest,
        ekGetNoLatest,
        ekGetFastOutdated,
        ekGetExcludeHiddenItems
    }

    public class TEDMS_GetOptionSet : DelphiSet<TEDMS_GetOption> { }

    public enum TEDM_ObjectClass
    {
        EDM_OC_ULB_Folder,
        EDM_OC_ULB_Item,
        EDM_OBJ_VARIABLE,
        EDM_OBJ_INSTANCE_DATA
    }

    public class TEDM_ObjectClassSet : DelphiSet<TEDM_ObjectClass> { }

    public interface IEDM_AsyncContext
    {
        string GetParameter(string argName, string argDefault = "");
        void SetParameter(string argName, string argValue);
        int GetParameterCount();
        string GetParameterNameAtIndex(int argIndex);
    }

    public interface IEDM_AsyncCallback
    {
        void HandleResult(object argResult);
    }

    public interface IEDM_AsyncResult
    {
        IEDM_Result GetOutput();
        IEDM_AsyncContext GetContext();
        bool IsDone();
        bool WaitUntilDone(int argTimeout);
        void CancelCallback();
    }

    /// <summary>A call whose outcome is a list of per-record results.</summary>
    public interface IEDM_AsyncBasicResult : IEDM_AsyncResult
    {
        IEDM_RecordResultList GetResult();
    }

    public static class IEDM_AsyncBasicResultHelper
    {
        public static IEDM_RecordResultList GetResult(this IEDM_AsyncBasicResult r) => r.GetResult();
    }

    public interface IEDM_AsyncResultList
    {
        void Add(object result);
        bool ContainsResult(object result);
        object Internal_GetResult(int index);
        void Remove(object result);
        int GetResultCount();
        bool WaitUntilDone(int seconds);
        void CancelAllCallbacks();
        void CancelAndClearAll();
    }

    public static class IEDM_AsyncResultListHelper
    {
        public static IEDM_AsyncResult GetResult(this IEDM_AsyncResultList l, int index) => l.Internal_GetResult(index) as IEDM_AsyncResult;
    }

    public interface IULB_FoldersResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetFolders();
        IULB_Folder GetFirstFolder();
    }

    public static class IULB_FoldersResultHelper
    {
        public static IInterfaceList GetFolders(this IULB_FoldersResult r) => r.GetFolders();
    }

    public interface IULB_ItemsResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetItems();
        IInterfaceList GetItemRevisions();
        IInterfaceList GetLifeCycleStateChanges();
    }

    public static class IULB_ItemsResultHelper
    {
        public static IInterfaceList GetItems(this IULB_ItemsResult r) => r.GetItems();
        public static IInterfaceList GetItemRevisions(this IULB_ItemsResult r) => r.GetItemRevisions();
        public static IInterfaceList GetLifeCycleStateChanges(this IULB_ItemsResult r) => r.GetLifeCycleStateChanges();
    }

    public interface IULB_LifeCycleStatesResult : IEDM_AsyncBasicResult
    {
        string VaultGUID();
        IInterfaceList GetLifeCycleStates();
    }

    public interface IULB_TagsResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetTags();
    }

    public interface IULB_ItemTagsResult : IEDM_AsyncBasicResult { }

    public interface IULB_DataFoldersResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetDataFolders();
    }

    public interface IULB_ItemLinksResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetItemLinks();
    }

    public interface IULB_ItemRevisionLinksResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetItemRevisionLinks();
    }

    public interface IULB_ItemRevisionNodesResult : IEDM_AsyncBasicResult
    {
        IInterfaceList GetItemRevisionNodes();
    }

    public static class IULB_ItemRevisionNodesResultHelper
    {
        public static IInterfaceList GetItemRevisionNodes(this IULB_ItemRevisionNodesResult r) => r.GetItemRevisionNodes();
    }

    public interface IEDM_User
    {
        bool IsFeatureAllowed(string argFeatureName);
        bool IsSuffixedFeatureAllowed(string argFeatureName);
    }

    public interface IEDMS_Vault
    {
        string GetVaultGUID();
        string GetHRID();
        bool GetEnabled();
        bool GetIsHidden();
        string GetSessionHandle();
        string GetServiceURL();
        IEDM_User GetUserDetails();
        bool GetIsAdminUser();
        string GetVaultTypeID();
        bool IsFeatureSupported(string argFeatureName);

        IULB_Folder FolderByGUID(string argGUID);
        IULB_Item ItemByGUID(string argGUID);
        IULB_ItemRevision ItemRevisionByGUID(string argGUID);
        IULB_LifeCycleState LifeCycleStateByGUID(string argGUID);

        IInterfaceList CreateInterfaceList();
        IEDM_AsyncContext CreateAsyncContext();
        IEDM_AsyncResultList CreateAsyncResultList();
        IULB_Item CreateItem();
        IULB_ItemRevision CreateItemRevision();
        IULB_MoveRecord CreateMoveRecord();
        IULB_ItemTag CreateItemTag();
        IULB_FolderParameter CreateFolderParameter();

        IULB_FoldersResult GetAllFolders(TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IULB_FoldersResult GetFoldersByGUID(string argGUIDs, bool argRecursive, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IULB_LifeCycleStatesResult GetAllLifeCycleStates(TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext = null);
        IULB_TagsResult GetTagsForTagFamily(string argTagFamilyGUID, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IULB_ItemsResult SearchItems(string argItemHRID, string argItemGUID, string argContentTypeGUID, string argFolderGUID,
            string argRevisionGUID, string argRevisionHRID, string argLifeCycleStateGUID, int argMaxCount,
            TEDMS_GetOptionSet argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IULB_ItemRevisionLinksResult GetItemRevisionLinks(string argParentRevisionGUIDs, string argChildRevisionGUIDs, TEDMS_VaultFlagSet argFlags);
        IEDM_AsyncRawSearchResult RawSearchVault(IEDM_RawSearchOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback = null, IEDM_AsyncContext argContext = null);
        IEDM_AsyncRawSearchParametersResult RawSearchParametersVault(IEDM_RawSearchBaseOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IEDM_AsyncSearchResult SearchVault(string argQuery, IEDM_SearchOptions argOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IEDM_AsyncBasicResult MoveObjects(IInterfaceList argMoveRecords, TEDM_ObjectClass argObjectClass, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
        IULB_ItemTagsResult AssignItemTags(IInterfaceList argItemTags, TEDMS_VaultFlagSet argFlags, IEDM_AsyncCallback argCallback, IEDM_AsyncContext argContext);
    }

    public static class IEDMS_VaultHelper
    {
        public static IULB_Item ItemByGUID(this IEDMS_Vault v, string guid) => v.ItemByGUID(guid);
        public static IULB_FoldersResult GetFoldersByGUID(this IEDMS_Vault v, string guids, bool recursive, TEDMS_VaultFlagSet flags, IEDM_AsyncCallback cb, IEDM_AsyncContext ctx) => v.GetFoldersByGUID(guids, recursive, flags, cb, ctx);
        public static IULB_LifeCycleState LifeCycleStateByGUID(this IEDMS_Vault v, string guid) => v.LifeCycleStateByGUID(guid);
        public static IEDM_AsyncContext CreateAsyncContext(this IEDMS_Vault v) => v.CreateAsyncContext();
        public static IULB_FolderParameter CreateFolderParameter(this IEDMS_Vault v) => v.CreateFolderParameter();
        public static IULB_FoldersResult GetAllFolders(this IEDMS_Vault v, TEDMS_VaultFlagSet flags, IEDM_AsyncCallback cb, IEDM_AsyncContext ctx) => v.GetAllFolders(flags, cb, ctx);
        public static IEDM_AsyncRawSearchResult RawSearchVault(this IEDMS_Vault v, IEDM_RawSearchOptions options, TEDMS_VaultFlagSet flags, IEDM_AsyncCallback cb, IEDM_AsyncContext ctx) => v.RawSearchVault(options, flags, cb, ctx);
        public static IEDM_AsyncRawSearchParametersResult RawSearchParametersVault(this IEDMS_Vault v, IEDM_RawSearchBaseOptions options, TEDMS_VaultFlagSet flags, IEDM_AsyncCallback cb, IEDM_AsyncContext ctx) => v.RawSearchParametersVault(options, flags, cb, ctx);
        public static IEDM_AsyncSearchResult SearchVault(this IEDMS_Vault v, string query, IEDM_SearchOptions options, TEDMS_VaultFlagSet flags, IEDM_AsyncCallback cb, IEDM_AsyncContext ctx) => v.SearchVault(query, options, flags, cb, ctx);
    }

    public interface IEDMS_VaultManager
    {
        int GetInstalledVaultCount();
        IEDMS_Vault GetInstalledVault(int argIndex);
        bool VaultConnected(string argVaultGUID);
    }

    public static class IEDMS_VaultManagerHelper
    {
        /// <summary>The installed vault with the given GUID (case ignored), or null.</summary>
        public static IEDMS_Vault GetInstalledVaultByGUID(this IEDMS_VaultManager m, string guid)
        {
            for (int i = 0; i < m.GetInstalledVaultCount(); i++)
            {
                var v = m.GetInstalledVault(i);
                if (v != null && string.Equals(v.GetVaultGUID(), guid, System.StringComparison.OrdinalIgnoreCase)) return v;
            }
            return null;
        }
    }

    /// <summary>The host's local cache of files downloaded from vaults.</summary>
    public interface IEDMS_VaultFileCache
    {
        string GetCacheBasePath();
        IEDMS_CachedFilesPathResult GetItemRevisionCachedFilesPath(IEDMS_Vault argVault, IULB_ItemRevision argRevision, TULB_ReleasedFileType argFileType);
    }

    public interface IEDMS_CachedFilesPathResult
    {
        bool GetSuccess();
        string GetFilePath();
    }

    public interface IParameterValueConvertorFactory
    {
        bool TryParseRealValue(double argRealValue, string argParameterType, ref string argValue);
    }
}
