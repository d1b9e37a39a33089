/*
 * Collects parameter names with the vault's RawSearchParametersVault call, which returns the names
 * themselves. DoLoadParameters builds a boolean query from the base class's content-type, ID and
 * folder-path conditions and starts the call. The callback decodes each returned plain and dynamic
 * name, drops excluded ones, adds the rest and then signals completion.
 */
using EDP;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Utils.ParametersCollector
{
    /// <summary>
    /// Loading vault parameters via RawSearchParametersVault cline side method
    /// </summary>
    public class RawSearchParametersVaultComponentParametersCollector : ComponentParametersCollector
    {
        public RawSearchParametersVaultComponentParametersCollector(IEDMS_Vault vault)
        {
            Vault = vault;
        }

        /// <summary>
        /// Folder paths come from AllFolders and the target GUIDs exactly as given; this collector
        /// does not expand them to subfolders.
        /// </summary>
        public override void DoLoadParameters()
        {
            IEDM_RawSearchBaseOptions rawSearchOptions = EDP.Utils.CreateEDMS_RawSearchBaseOptions();

            IEDM_SearchConditionBooleanQuery root = IEDM_RawSearchBaseOptionsHelper.CreateBooleanCondition(rawSearchOptions);

            AddContentTypeCondition(root);

            AddObjectClassCondition(root);

            AddFolderPathCondition(root);

            IEDM_AsyncContext ac = IEDMS_VaultHelper.CreateAsyncContext(Vault);
            AsyncCallbackDXP callback = new AsyncCallbackDXP();
            callback.OnRecieveResult += Callback_OnRecieveResult;
            // Completion is reported only from the callback, so OnComplete fires after the search
            // result has been handled.
            IEDMS_VaultHelper.RawSearchParametersVault(Vault, rawSearchOptions, new TEDMS_VaultFlagSet { TEDMS_VaultFlag.EDMS_VAULT_FLAG_FLAT_VALUES_MVP_SEARCH }, callback, ac);
        }

        private void Callback_OnRecieveResult(object sender, AsyncCallbackEventArgs e)
        {
            HandleRawSearchParametersVaultComplete(e.Result as IEDM_AsyncResult);
        }

        private void HandleRawSearchParametersVaultComplete(IEDM_AsyncResult result)
        {
            // A result of another type, or one that is not successful, skips both loops but still
            // fires OnComplete, leaving Parameters empty.
            if (result is IEDM_AsyncRawSearchParametersResult asyncRawSearchResult)
            {
                if (IEDM_AsyncRawSearchParametersResultHelper.GetResult(asyncRawSearchResult).GetSuccess() == true)
                {
                    for (int i = 0; i < IEDM_AsyncRawSearchParametersResultHelper.GetResult(asyncRawSearchResult).GetItemsCount(); i++)
                    {
                        string itemName = IEDM_AsyncRawSearchParametersResultHelper.GetResult(asyncRawSearchResult).GetItems(i);
                        if (!string.IsNullOrEmpty(itemName))
                        {
                            string name = Helpers.DecodeVaultParamName(itemName);
                            if (!IsExceptedParam(name))
                            {
                                AddParameter(name);
                            }
                        }
                    }

                    // Dynamic names pass the same decode, exclusion and duplicate checks as the
                    // plain ones, so a name in both lists is added once.
                    for (int i = 0; i < IEDM_AsyncRawSearchParametersResultHelper.GetResult(asyncRawSearchResult).GetDynamicItemsCount(); i++)
                    {
                        string dynamicItemName = IEDM_AsyncRawSearchParametersResultHelper.GetResult(asyncRawSearchResult)?.GetDynamicItems(i);
                        if (!string.IsNullOrEmpty(dynamicItemName))
                        {
                            string name = Helpers.DecodeVaultParamName(dynamicItemName);
                            if (!IsExceptedParam(name))
                            {
                                AddParameter(name);
                            }
                        }
                    }
                }
            }
            FireOnComplete();
        }
    }
}
