// Stand-in for the host program's SDK: vault search options, search conditions and search results.
using System.Runtime.InteropServices;

namespace DXP
{
    public enum TEDM_SearchConditionOccur
    {
        EDM_SCO_MUST,
        EDM_SCO_SHOULD,
        EDM_SCO_MUST_NOT,
        SearchConditionOccurAnd = EDM_SCO_MUST,
        SearchConditionOccurOr = EDM_SCO_SHOULD,
        SearchConditionOccurNot = EDM_SCO_MUST_NOT
    }

    public interface IEDM_SearchConditionTerm
    {
        void SetField(string argValue);
        void SetValue(string argValue);
    }

    public interface IEDM_SearchConditionStrictQuery
    {
        IEDM_SearchConditionTerm GetTerm();
    }

    public interface IEDM_SearchConditionWildcardQuery
    {
        IEDM_SearchConditionTerm GetTerm();
    }

    public interface IEDM_SearchConditionBooleanQuery
    {
        IEDM_SearchConditionBooleanQueryItem AddItem();
    }

    public interface IEDM_SearchConditionBooleanQueryItem
    {
        void SetOccur(TEDM_SearchConditionOccur argValue);
        IEDM_SearchConditionBooleanQuery CreateBooleanCondition();
        IEDM_SearchConditionStrictQuery CreateStrictCondition();
        IEDM_SearchConditionWildcardQuery CreateWildcardCondition();
    }

    public static class IEDM_SearchConditionBooleanQueryHelper
    {
        public static IEDM_SearchConditionBooleanQueryItem AddItem(this IEDM_SearchConditionBooleanQuery q) => q.AddItem();
    }

    public static class IEDM_SearchConditionBooleanQueryItemHelper
    {
        public static void SetOccur(this IEDM_SearchConditionBooleanQueryItem i, TEDM_SearchConditionOccur occur) => i.SetOccur(occur);
        public static IEDM_SearchConditionBooleanQuery CreateBooleanCondition(this IEDM_SearchConditionBooleanQueryItem i) => i.CreateBooleanCondition();
        public static IEDM_SearchConditionStrictQuery CreateStrictCondition(this IEDM_SearchConditionBooleanQueryItem i) => i.CreateStrictCondition();
        public static IEDM_SearchConditionWildcardQuery CreateWildcardCondition(this IEDM_SearchConditionBooleanQueryItem i) => i.CreateWildcardCondition();
    }

    public static class IEDM_SearchConditionStrictQueryHelper
    {
        public static IEDM_SearchConditionTerm GetTerm(this IEDM_SearchConditionStrictQuery q) => q.GetTerm();
    }

    public static class IEDM_SearchConditionWildcardQueryHelper
    {
        public static IEDM_SearchConditionTerm GetTerm(this IEDM_SearchConditionWildcardQuery q) => q.GetTerm();
    }

    public interface IEDM_RawSearchBaseOptions
    {
        IEDM_SearchConditionBooleanQuery CreateBooleanCondition();
    }

    public interface IEDM_RawSearchOptions : IEDM_RawSearchBaseOptions
    {
        void SetSearchOrder(string argValue);
        void SetPageSize(int argValue);
        void SetOffset(int argValue);
        void SetExcludeACLEntries(bool argValue);
        void SetIncludeAllChildObjects(bool argValue);
    }

    public static class IEDM_RawSearchBaseOptionsHelper
    {
        public static IEDM_SearchConditionBooleanQuery CreateBooleanCondition(this IEDM_RawSearchBaseOptions o) => o.CreateBooleanCondition();
    }

    public static class IEDM_RawSearchOptionsHelper
    {
        public static IEDM_SearchConditionBooleanQuery CreateBooleanCondition(this IEDM_RawSearchOptions o) => o.CreateBooleanCondition();
    }

    [Guid("19345FDC-2178-4110-A63F-67AFB03B3986")]
    public interface IEDM_SearchFilter { }

    public interface IEDM_SearchOptions
    {
        void SetPageSize(int argValue);
        void SetNoFacetRecalc(bool argValue);
        void SetSearchFilter(string argValue);
        void SetObjectClassSet(TEDM_ObjectClassSet argValue);
    }

    public static class IEDM_SearchOptionsHelper
    {
        public static void SetObjectClassSet(this IEDM_SearchOptions o, TEDM_ObjectClassSet set) => o.SetObjectClassSet(set);
    }

    public interface IEDM_SearchItem : IEDM_Record
    {
        string GetParameter(string argName);
        int GetParameterCount();
        string GetParameterName(int argIndex);
        string GetParameterValue(int argIndex);
        bool GetIsSystemParameter(int argIndex);
        int GetTypedParameterCount();
        string GetTypedParameterName(int argIndex);
        string GetTypedParameterType(int argIndex);
        string GetTypedParameterValue(int argIndex);
        double GetTypedParameterRealValue(int argIndex);
        TEDM_ObjectClass GetObjectClass();
    }

    public static class IEDM_SearchItemHelper
    {
        public static TEDM_ObjectClass GetObjectClass(this IEDM_SearchItem i) => i.GetObjectClass();
    }

    public interface IEDM_SearchResult : IEDM_Result
    {
        int GetSearchItemCount();
        IEDM_SearchItem GetSearchItem(int argIndex);
    }

    public interface IEDM_RawSearchResult : IEDM_SearchResult
    {
        int GetTotalHits();
    }

    public interface IEDM_RawSearchParametersResult : IEDM_Result
    {
        int GetItemsCount();
        string GetItems(int argIndex);
        int GetDynamicItemsCount();
        string GetDynamicItems(int argIndex);
    }

    public interface IEDM_AsyncSearchResult : IEDM_AsyncResult
    {
        IEDM_SearchResult GetResult();
    }

    public interface IEDM_AsyncRawSearchResult : IEDM_AsyncResult
    {
        IEDM_RawSearchResult GetResult();
    }

    public interface IEDM_AsyncRawSearchParametersResult : IEDM_AsyncResult
    {
        IEDM_RawSearchParametersResult GetResult();
    }

    public static class IEDM_SearchResultHelper
    {
        public static IEDM_SearchItem GetSearchItem(this IEDM_SearchResult r, int i) => r.GetSearchItem(i);
    }

    public static class IEDM_RawSearchResultHelper
    {
        public static IEDM_SearchItem GetSearchItem(this IEDM_RawSearchResult r, int i) => r.GetSearchItem(i);
    }

    public static class IEDM_AsyncSearchResultHelper
    {
        public static IEDM_SearchResult GetResult(this IEDM_AsyncSearchResult r) => r.GetResult();
    }

    public static class IEDM_AsyncRawSearchResultHelper
    {
        public static IEDM_RawSearchResult GetResult(this IEDM_AsyncRawSearchResult r) => r.GetResult();
    }

    public static class IEDM_AsyncRawSearchParametersResultHelper
    {
        public static IEDM_RawSearchParametersResult GetResult(this IEDM_AsyncRawSearchParametersResult r) => r.GetResult();
    }
}
