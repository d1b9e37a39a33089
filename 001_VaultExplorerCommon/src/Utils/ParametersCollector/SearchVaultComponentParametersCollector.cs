/*
 * Collects parameter names with a plain SearchVault query filtered by folder GUID.
 * DoLoadParameters first expands the target folders to their whole subtrees, then builds a filter
 * with one folder-GUID line per folder and searches for variable and instance-data objects. The
 * callback takes each instance-data item's HRID as a parameter name, decodes it, drops excluded
 * ones and adds the rest. With no target folders the filter is empty and completion fires without
 * a search.
 */
using System.Text;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Utils.ParametersCollector
{
    /// <summary>
    /// Loading vault parameters via SearchVault method
    /// </summary>
    public class SearchVaultComponentParametersCollector : ComponentParametersCollector
    {
        public SearchVaultComponentParametersCollector(IEDMS_Vault vault)
        {
            Vault = vault;
        }

        public override void DoLoadParameters()
        {
            // Expansion must run before the filter is built so that every subfolder gets its own
            // line in it.
            ExpandTargetFolders();

            string searchVaultFilter = GetSearchVaultFilter();

            if (!string.IsNullOrWhiteSpace(searchVaultFilter))
            {
                IEDM_SearchOptions searchOptions = EDP.Utils.CreateEDMS_SearchOptions();
                IEDM_SearchOptionsHelper.SetObjectClassSet(searchOptions, new TEDM_ObjectClassSet()
                {
                    TEDM_ObjectClass.EDM_OBJ_VARIABLE,
                    TEDM_ObjectClass.EDM_OBJ_INSTANCE_DATA
                });
                searchOptions.SetPageSize(500);
                searchOptions.SetNoFacetRecalc(false);
                searchOptions.SetSearchFilter(searchVaultFilter);
                AsyncCallbackDXP callback = new AsyncCallbackDXP();
                callback.OnRecieveResult += Callback_OnRecieveResult;
                IEDM_AsyncResult result = IEDMS_VaultHelper.SearchVault(Vault, "*", searchOptions, new TEDMS_VaultFlagSet(), callback, null);
                // The method then waits on the returned result, with an argument of 30, before
                // returning.
                result.WaitUntilDone(30);
            }
            else
            {
                FireOnComplete();
            }
        }

        private void Callback_OnRecieveResult(object sender, AsyncCallbackEventArgs e)
        {
            HandleSearchVaultComplete(e.Result as IEDM_AsyncResult);
        }

        private void HandleSearchVaultComplete(IEDM_AsyncResult result)
        {
            if (result is IEDM_AsyncSearchResult asyncSearchResult)
            {
                for (int i = 0; i < IEDM_AsyncSearchResultHelper.GetResult(asyncSearchResult).GetSearchItemCount(); i++)
                {
                    IEDM_SearchItem searchItem = IEDM_SearchResultHelper.GetSearchItem(IEDM_AsyncSearchResultHelper.GetResult(asyncSearchResult), i);
                    // Variable objects are requested too, but only instance-data items supply
                    // names here.
                    if (IEDM_SearchItemHelper.GetObjectClass(searchItem) == TEDM_ObjectClass.EDM_OBJ_INSTANCE_DATA)
                    {
                        string name = searchItem.GetHRID();
                        if (!string.IsNullOrEmpty(name))
                        {
                            string decodeName = Helpers.DecodeVaultParamName(name);
                            if (!IsExceptedParam(decodeName))
                            {
                                AddParameter(decodeName);
                            }
                        }
                    }
                }
            }
            FireOnComplete();
        }

        /// <summary>
        /// Builds one "field=guid" line per target folder, joined by CRLF, where field is the
        /// encoded folder-GUID name; for example, GUIDs g1 and g2 give "F=g1\r\nF=g2". An empty
        /// TargetFolders yields an empty string.
        /// </summary>
        private string GetSearchVaultFilter()
        {
            StringBuilder filter = new StringBuilder();
            foreach (string targetFolder in TargetFolders)
            {
                if (filter.Length > 0)
                {
                    filter.Append("\r\n");
                }
                filter.AppendFormat("{0}={1}", Helpers.EncodeVaultParamName(Helpers.CParamNameFolderGuid), targetFolder);
            }
            return filter.ToString();
        }
    }
}
