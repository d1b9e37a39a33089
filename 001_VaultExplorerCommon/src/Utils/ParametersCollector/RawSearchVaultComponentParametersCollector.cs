/*
 * Collects parameter names by running RawSearchVault over matching components and reading the
 * names each returned item lists. DoLoadParameters builds the shared content-type, ID and
 * folder-path conditions and asks for every match in one page. The callback walks the items, and
 * HandleSearchItem pulls names from each item's numbered RP_ parameters, decodes them, drops
 * excluded ones and adds the rest before OnComplete fires.
 */
using EDP;
using System;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Utils.ParametersCollector
{
    /// <summary>
    /// Loading vault parameters via RawSearchVault method
    /// </summary>
    public class RawSearchVaultComponentParametersCollector : ComponentParametersCollector
    {
        public RawSearchVaultComponentParametersCollector(IEDMS_Vault vault)
        {
            Vault = vault;
        }

        public override void DoLoadParameters()
        {
            IEDM_RawSearchOptions rawSearchOptions = EDP.Utils.CreateEDMS_RawSearchOptions();
            rawSearchOptions.SetSearchOrder("<score>");
            // Int32.MaxValue as the page size asks for all matches in one page, since only one
            // result callback is handled.
            rawSearchOptions.SetPageSize(Int32.MaxValue);
            rawSearchOptions.SetExcludeACLEntries(true);
            rawSearchOptions.SetIncludeAllChildObjects(true);

            IEDM_SearchConditionBooleanQuery root = IEDM_RawSearchOptionsHelper.CreateBooleanCondition(rawSearchOptions);

            AddContentTypeCondition(root);

            AddObjectClassCondition(root);

            AddFolderPathCondition(root);

            IEDM_AsyncContext ac = IEDMS_VaultHelper.CreateAsyncContext(Vault);
            AsyncCallbackDXP callback = new AsyncCallbackDXP();
            callback.OnRecieveResult += Callback_OnRecieveResult;
            IEDMS_VaultHelper.RawSearchVault(Vault, rawSearchOptions, new TEDMS_VaultFlagSet { TEDMS_VaultFlag.EDMS_VAULT_FLAG_FLAT_VALUES_MVP_SEARCH }, callback, ac);
        }

        private void Callback_OnRecieveResult(object sender, AsyncCallbackEventArgs e)
        {
            HandleRawSearchVaultComplete(e.Result as IEDM_AsyncResult);
        }

        private void HandleRawSearchVaultComplete(IEDM_AsyncResult result)
        {
            if (result is IEDM_AsyncRawSearchResult asyncRawSearchResult)
            {
                // Results of another type, or unsuccessful ones, still reach FireOnComplete with
                // no names added.
                if (IEDM_AsyncRawSearchResultHelper.GetResult(asyncRawSearchResult).GetSuccess() == true)
                {
                    for (int i = 0; i < IEDM_AsyncRawSearchResultHelper.GetResult(asyncRawSearchResult).GetSearchItemCount(); i++)
                    {
                        HandleSearchItem(IEDM_RawSearchResultHelper.GetSearchItem(IEDM_AsyncRawSearchResultHelper.GetResult(asyncRawSearchResult), i));
                    }
                }
            }
            FireOnComplete();
        }

        private void HandleSearchItem(IEDM_SearchItem searchItem)
        {
            if (searchItem == null)
            {
                return;
            }

            // RP_COUNT gives how many RP_n entries the item holds; a missing or non-numeric value
            // counts as 0, so that item adds nothing.
            string value = searchItem.GetParameter("RP_COUNT");
            if (!Int32.TryParse(value, out Int32 count))
            {
                count = 0;
            }

            for (int j = 0; j < count; j++)
            {
                string name = searchItem.GetParameter("RP_" + j.ToString());
                if (!String.IsNullOrEmpty(name))
                {
                    // Only the text before the first colon is kept as the name; for example,
                    // "Weight:12" yields "Weight", while an entry with no colon or with the colon
                    // first is skipped.
                    int colonIndex = name.IndexOf(":");
                    if (colonIndex >= 1)
                    {
                        name = name.Substring(0, colonIndex);
                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            // Like the other collectors, this one leaves out the built-in system
                            // parameters.
                            string decodeName = Helpers.DecodeVaultParamName(name);
                            if (!IsExceptedParam(decodeName))
                            {
                                AddParameter(decodeName);
                            }
                        }
                    }
                }
            }
        }
    }
}
