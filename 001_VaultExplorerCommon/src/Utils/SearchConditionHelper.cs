/*
 * Adds strict or wildcard field/value terms to a vault boolean search query and releases the COM
 * objects it creates along the way. The two extension methods add an item to the query and set its
 * occurrence. Unless the field is already encoded, they encode the field name with EncodingUtils,
 * then hand the item to AddStrictConditionAndReleaseItem or AddWildcardConditionAndReleaseItem.
 * Those create the condition, pass its term to SetConditionTermAndReleaseComObj to set the field
 * and value and optionally log, and then release the condition and the item. A blank field makes
 * each method return before it creates any query object.
 */
using System;
using DXP;

namespace VaultExplorer.Common.Utils
{
    public static class SearchConditionHelper
    {
        public static void AddEncodedStrictCondition(
            this DXP.IEDM_SearchConditionBooleanQuery condition,
            DXP.TEDM_SearchConditionOccur occurence,
            string field,
            string value,
            string debugMessageFormat = null)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            // don't do anything if argField is null or empty strings
            if (string.IsNullOrWhiteSpace(field))
            {
                // A blank field is a silent no-op: no item is added to the query, so the
                // occurrence is never set.
                return;
            }

            var queryItem = condition.AddItem();
            queryItem.SetOccur(occurence);
            // The field name is encoded here with no way to skip it, unlike the wildcard variant.
            // The item goes to MarshalExtension.ReleaseComObjectsForward inside the helper, so it
            // should not be used after this call.
            AddStrictConditionAndReleaseItem(queryItem, EncodingUtils.EncodeVaultParameterName(field), value, debugMessageFormat);
        }

        public static void AddEncodedWildcardCondition(
            this DXP.IEDM_SearchConditionBooleanQuery condition,
            DXP.TEDM_SearchConditionOccur occurence,
            string field,
            string value,
            bool nameEncoded = false,
            string debugMessageFormat = null)
        {
            ContractsHelper.RequiresNotNullArgument(condition, nameof(condition));

            // don't do anything if argField is null or empty strings
            if (string.IsNullOrWhiteSpace(field))
            {
                return;
            }


            var queryItem = condition.AddItem();
            queryItem.SetOccur(occurence);
            // nameEncoded true means the caller passes a name that is already encoded, so it is
            // used as given and not encoded a second time.
            var fieldName = nameEncoded ?  field : EncodingUtils.EncodeVaultParameterName(field);
            AddWildcardConditionAndReleaseItem(queryItem, fieldName, value, debugMessageFormat);
        }

        /// <summary>
        /// The item belongs to the caller until this call. Afterwards it has been handed to
        /// MarshalExtension for release together with the condition, so it should not be touched
        /// again.
        /// </summary>
        public static void AddStrictConditionAndReleaseItem(DXP.IEDM_SearchConditionBooleanQueryItem queryItem, string field, string value, string debugMessageFormat = null)
        {
            ContractsHelper.RequiresNotNullArgument(queryItem, nameof(queryItem));

            // don't do anything if argField is null or empty strings
            if (string.IsNullOrWhiteSpace(field))
            {
                return;
            }

            var strictQuery = queryItem.CreateStrictCondition();
            SetConditionTermAndReleaseComObj(strictQuery.GetTerm(), field, value, debugMessageFormat);
            // The term was already released by SetConditionTermAndReleaseComObj, so only the
            // condition and the item remain to release here.
            MarshalExtension.ReleaseComObjectsForward(strictQuery, queryItem);
        }

        public static void AddWildcardConditionAndReleaseItem(DXP.IEDM_SearchConditionBooleanQueryItem queryItem, string field, string value, string debugMessageFormat = null)
        {
            ContractsHelper.RequiresNotNullArgument(queryItem, nameof(queryItem));

            // don't do anything if argField is null or empty strings
            if (string.IsNullOrWhiteSpace(field))
            {
                return;
            }

            var wildcardQuery = queryItem.CreateWildcardCondition();
            SetConditionTermAndReleaseComObj(wildcardQuery.GetTerm(), field, value, debugMessageFormat);
            MarshalExtension.ReleaseComObjectsForward(wildcardQuery, queryItem);
        }

        /// <summary>
        /// Sets the field and value on the term, logs if a format is given, and releases the term,
        /// so callers must not reuse the term afterwards.
        /// </summary>
        internal static void SetConditionTermAndReleaseComObj(DXP.IEDM_SearchConditionTerm searchConditionTerm, string field, string value, string debugMessageFormat)
        {
            ContractsHelper.RequiresNotNullArgument(searchConditionTerm, nameof(searchConditionTerm));

            if (string.IsNullOrWhiteSpace(field))
            {
                return;
            }

            searchConditionTerm.SetField(field);
            searchConditionTerm.SetValue(value);

            if (!string.IsNullOrWhiteSpace(debugMessageFormat))
            {
                // The format gets the field as {0} and the value as {1}; for example, "Search
                // {0}={1}" with Name and abc logs "Search Name=abc". A placeholder such as {2}
                // makes string.Format throw FormatException.
                Managers.Logger.Debug(string.Format(debugMessageFormat, field, value));
            }

            MarshalExtension.ReleaseComObjectsForward(searchConditionTerm);
        }

        /// <summary>
        /// A blank type counts as text; otherwise only an exact, case-sensitive match with the
        /// fixed GUID string does.
        /// </summary>
        public static bool IsTextParameterType(string parameterType)
        {
            // Empty or null parameter type means 'String'.
            return string.IsNullOrWhiteSpace(parameterType) || parameterType == "4884412E-AAD1-4E69-922A-23C1C75250B1";
        }
    }
}
