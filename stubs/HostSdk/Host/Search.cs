// Stand-in for the host program's vault search: search options, boolean conditions (strict:
// equal; wildcard: '*' and '?' with an open end, so "r_" matches "r_..."), the result rows
// (one per revision and per item, with their parameters) and the search results.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DXP;

namespace HostStandIn
{
    public class SearchTerm : IEDM_SearchConditionTerm
    {
        public string Field { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public void SetField(string argValue) => Field = argValue;
        public void SetValue(string argValue) => Value = argValue;
    }

    public class StrictCondition : IEDM_SearchConditionStrictQuery, IEDM_SearchConditionWildcardQuery
    {
        public bool Wildcard { get; set; }
        public SearchTerm Term { get; } = new SearchTerm();
        public IEDM_SearchConditionTerm GetTerm() => Term;

        public bool Matches(SearchRow row)
        {
            string value = row.Get(SearchNames.Decode(Term.Field)) ?? string.Empty;
            if (!Wildcard) return Record.Same(value, Term.Value);
            var pattern = "^" + Regex.Escape(Term.Value ?? "").Replace(@"\*", ".*").Replace(@"\?", ".");
            return Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }

    /// <summary>Must-items all match, must-not items none; should-items: one must match when nothing else is required.</summary>
    public class BooleanCondition : IEDM_SearchConditionBooleanQuery
    {
        public List<BooleanItem> Items { get; } = new List<BooleanItem>();
        public IEDM_SearchConditionBooleanQueryItem AddItem() { var i = new BooleanItem(); Items.Add(i); return i; }

        public bool Matches(SearchRow row)
        {
            var set = Items.Where(i => i.Condition != null).ToList();
            if (set.Count == 0) return false;
            var must = set.Where(i => i.Occur == TEDM_SearchConditionOccur.EDM_SCO_MUST).ToList();
            var should = set.Where(i => i.Occur == TEDM_SearchConditionOccur.EDM_SCO_SHOULD).ToList();
            return must.All(i => i.Matches(row))
                && !set.Any(i => i.Occur == TEDM_SearchConditionOccur.EDM_SCO_MUST_NOT && i.Matches(row))
                && (must.Count > 0 || should.Count == 0 || should.Any(i => i.Matches(row)));
        }
    }

    public class BooleanItem : IEDM_SearchConditionBooleanQueryItem
    {
        public TEDM_SearchConditionOccur Occur { get; set; } = TEDM_SearchConditionOccur.EDM_SCO_MUST;
        public object Condition { get; private set; }
        public void SetOccur(TEDM_SearchConditionOccur argValue) => Occur = argValue;
        public IEDM_SearchConditionBooleanQuery CreateBooleanCondition() => (BooleanCondition)(Condition = new BooleanCondition());
        public IEDM_SearchConditionStrictQuery CreateStrictCondition() => (StrictCondition)(Condition = new StrictCondition());
        public IEDM_SearchConditionWildcardQuery CreateWildcardCondition() => (StrictCondition)(Condition = new StrictCondition { Wildcard = true });
        internal bool Matches(SearchRow row) => Condition is BooleanCondition b ? b.Matches(row) : ((StrictCondition)Condition).Matches(row);
    }

    public class RawSearchOptions : IEDM_RawSearchOptions
    {
        public BooleanCondition Root { get; private set; }
        public int PageSize { get; set; } = int.MaxValue;
        public int Offset { get; set; }
        public IEDM_SearchConditionBooleanQuery CreateBooleanCondition() => Root ?? (Root = new BooleanCondition());
        /// <summary>
        /// The sort order is ignored here, so rows keep the order the caller added them in, whereas
        /// the host's search returns them sorted by this order.
        /// </summary>
        public void SetSearchOrder(string argValue) { }
        public void SetPageSize(int argValue) => PageSize = argValue;
        public void SetOffset(int argValue) => Offset = argValue;
        public void SetExcludeACLEntries(bool argValue) { }
        public void SetIncludeAllChildObjects(bool argValue) { }
    }

    /// <summary>Options of the facet search: a filter of "field=value" lines (same field: any value; fields: all).</summary>
    public class SearchOptions : IEDM_SearchOptions
    {
        public int PageSize { get; set; } = int.MaxValue;
        public string SearchFilter { get; set; } = string.Empty;
        public HashSet<TEDM_ObjectClass> ObjectClasses { get; } = new HashSet<TEDM_ObjectClass>();
        public void SetPageSize(int argValue) => PageSize = argValue;
        public void SetNoFacetRecalc(bool argValue) { }
        public void SetSearchFilter(string argValue) => SearchFilter = argValue ?? string.Empty;
        public void SetObjectClassSet(TEDM_ObjectClassSet argValue) { ObjectClasses.Clear(); if (argValue != null) ObjectClasses.UnionWith(argValue); }

        internal bool Matches(SearchRow row) =>
            SearchFilter.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .GroupBy(p => SearchNames.Decode(p[0].Trim()), StringComparer.OrdinalIgnoreCase)
                .All(g => g.Any(p => Record.Same(row.Get(g.Key), p[1].Trim())));
    }

    /// <summary>The vault's stored parameter names: "Part No." is kept as "Part_20No_2E" plus a suffix.</summary>
    public static class SearchNames
    {
        public const string NonFacetSuffix = "C623975962814A5FAAD7FA1CD85DA0DB";
        public const string FacetSuffix = "DD420E8DDD8B445E911A0601BB2B6D53";

        public static string Encode(string name)
        {
            var sb = new StringBuilder();
            foreach (char c in name)
                if (c >= ' ' && c <= '/' || c >= ':' && c <= '@' || c >= '[' && c <= '`' || c >= '{' && c <= '~') sb.AppendFormat("_{0:X2}", (int)c);
                else sb.Append(c);
            return sb.Append(FacetSuffix).ToString();
        }

        public static string Decode(string stored)
        {
            foreach (var suffix in new[] { FacetSuffix, NonFacetSuffix })
                if (stored.EndsWith(suffix, StringComparison.Ordinal))
                {
                    stored = stored.Substring(0, stored.Length - suffix.Length);
                    return suffix == NonFacetSuffix ? stored
                        : Regex.Replace(stored, "_([0-9A-Fa-f]{2})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
                }
            return stored;
        }
    }

    /// <summary>A search hit: a revision ("r_" id), an item ("i_" id) or a parameter name (instance data).</summary>
    public class SearchRow : Record, IEDM_SearchItem
    {
        public TEDM_ObjectClass ObjectClass { get; set; } = TEDM_ObjectClass.EDM_OC_ULB_Item;
        public List<KeyValuePair<string, string>> Values { get; } = new List<KeyValuePair<string, string>>();
        public List<Parameter> Typed { get; } = new List<Parameter>();

        public void Set(string name, string value) => Values.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
        public string Get(string name)
        {
            if (Record.Same(name, "GUID")) return GUID;
            if (Record.Same(name, "HRID")) return HRID;
            int i = Values.FindIndex(p => Record.Same(p.Key, name));
            return i >= 0 ? Values[i].Value : null;
        }

        public string GetParameter(string argName) => Get(argName) ?? string.Empty;
        public int GetParameterCount() => Values.Count;
        public string GetParameterName(int argIndex) => Values[argIndex].Key;
        public string GetParameterValue(int argIndex) => Values[argIndex].Value;
        /// <summary>Whether the typed parameter at the index is a system parameter.</summary>
        public bool GetIsSystemParameter(int argIndex) => Typed[argIndex].IsSystem;
        public int GetTypedParameterCount() => Typed.Count;
        public string GetTypedParameterName(int argIndex) => Typed[argIndex].Name;
        public string GetTypedParameterType(int argIndex) => Typed[argIndex].Type;
        public string GetTypedParameterValue(int argIndex) => Typed[argIndex].Value;
        public double GetTypedParameterRealValue(int argIndex) => Typed[argIndex].RealValue;
        public TEDM_ObjectClass GetObjectClass() => ObjectClass;
    }

    public class SearchResult : Result, IEDM_RawSearchResult
    {
        public List<SearchRow> Rows { get; } = new List<SearchRow>();
        public int TotalHits { get; set; }
        public int GetSearchItemCount() => Rows.Count;
        public IEDM_SearchItem GetSearchItem(int argIndex) => Rows[argIndex];
        public int GetTotalHits() => TotalHits;
    }

    public class AsyncSearchResult : AsyncCall, IEDM_AsyncSearchResult, IEDM_AsyncRawSearchResult
    {
        public SearchResult Result { get; } = new SearchResult();
        public override IEDM_Result GetOutput() => Result;
        public IEDM_RawSearchResult GetResult() => Result;
        IEDM_SearchResult IEDM_AsyncSearchResult.GetResult() => Result;
    }

    /// <summary>The names of the parameters that the matching revisions carry, as stored.</summary>
    public class ParameterNamesResult : Result, IEDM_RawSearchParametersResult
    {
        public List<string> Names { get; } = new List<string>();
        public List<string> DynamicNames { get; } = new List<string>();
        public int GetItemsCount() => Names.Count;
        public string GetItems(int argIndex) => Names[argIndex];
        public int GetDynamicItemsCount() => DynamicNames.Count;
        public string GetDynamicItems(int argIndex) => DynamicNames[argIndex];
    }

    public class AsyncParameterNamesResult : AsyncCall, IEDM_AsyncRawSearchParametersResult
    {
        public ParameterNamesResult Result { get; } = new ParameterNamesResult();
        public override IEDM_Result GetOutput() => Result;
        public IEDM_RawSearchParametersResult GetResult() => Result;
    }
}
