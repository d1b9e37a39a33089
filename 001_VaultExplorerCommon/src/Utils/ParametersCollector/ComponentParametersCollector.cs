/*
 * Gathers the distinct names of component parameters found under a set of vault folders and
 * reports completion through the OnComplete event. CreateCollector picks a subclass from the
 * vault's supported features. Run resets the results, records the target folder GUIDs, loads the
 * vault's folder tree asynchronously when AllFolders is empty, and then calls the virtual
 * DoLoadParameters, which subclasses override to run a search. The protected helpers build search
 * conditions from the shared targetFolders and AllFolders state. Subclasses pass decoded names
 * through IsExceptedParam and AddParameter before calling FireOnComplete, after which Parameters
 * holds the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Utils.ParametersCollector
{
    /// <summary>
    /// Encapsulation of loading all vault parameters.
    /// Base class for different implementations which work depending on possibility a vault.
    /// </summary>
    public class ComponentParametersCollector
    {
        /// <summary>
        /// Filled only through AddParameter, so it keeps first-seen order without duplicates; Clear
        /// empties it at the start of each Run, so read it after OnComplete.
        /// </summary>
        public readonly List<string> Parameters = new List<string>();
        /// <summary>
        /// Shared by the condition builders and ExpandTargetFolders; Run appends to it after Clear,
        /// and ExpandTargetFolders may grow it with descendant folders.
        /// </summary>
        private List<string> targetFolders = new List<string>();
        public IEDMS_Vault Vault { get; set; }
        /// <summary>
        /// Folder tree used to turn GUIDs into folders and paths; when it is null or empty, Run
        /// fetches it from the vault first, otherwise the existing list is reused.
        /// </summary>
        public IInterfaceList AllFolders { get; set; }

        /// <summary>
        /// List of guids (strings) of folder in which you should be search parameters
        /// </summary>
        public List<String> TargetFolders
        {
            get
            {
                return targetFolders;
            }

            set
            {
                // Replaces the list instance itself, so a later Run clears and refills the list
                // the caller passed in.
                targetFolders = value;
            }
        }

        /// <summary>
        /// These accessors share the static fields that CreateCollector reads, so assigning them
        /// changes which collector every later call selects.
        /// </summary>
        protected static String CFeatureSupportRawSearch { get => featureSupportRawSearch; set => featureSupportRawSearch = value; }
        protected static String CFeatureRawParamsSearchSupport { get => featureRawParamsSearchSupport; set => featureRawParamsSearchSupport = value; }

        public event EventHandler OnComplete;
        private static string featureSupportRawSearch = "RawSearchSupport";
        private static string featureRawParamsSearchSupport = "RawParamsSearchSupport";
        private static string featureNewComponentName = "NewComponentName";

        /// <summary>
        /// Checks features in priority order: RawParamsSearchSupport wins, RawSearchSupport comes
        /// next, and the SearchVault collector is the fallback; for example, a vault supporting
        /// only RawSearchSupport gets a RawSearchVaultComponentParametersCollector.
        /// </summary>
        public static ComponentParametersCollector CreateCollector(IEDMS_Vault vault)
        {
            ComponentParametersCollector rCollector = null;

            if (vault.IsFeatureSupported(featureRawParamsSearchSupport))
            {
                rCollector = new RawSearchParametersVaultComponentParametersCollector(vault);
            }
            else

            if (vault.IsFeatureSupported(featureSupportRawSearch))
            {
                rCollector = new RawSearchVaultComponentParametersCollector(vault);
            }
            else
            {
                rCollector = new SearchVaultComponentParametersCollector(vault);
            }

            return rCollector;
        }

        /// <summary>
        ///  Run loading of all vault parameters
        /// </summary>
        /// <param name="folderGuids">target folders where should be search parameters</param>
        public void Run(List<string> folderGuids)
        {
            // Clearing first drops GUIDs and names from any earlier run, so folderGuids replaces
            // the target list rather than extending it.
            Clear();
            targetFolders.AddRange(folderGuids);
            if (AllFolders == null || AllFolders.GetCount() == 0)
            {
                AsyncCallbackDXP callback = new AsyncCallbackDXP();
                callback.OnRecieveResult += Callback_OnRecieveResult;
                // The folder load finishes in Callback_OnRecieveResult, which stores the tree and
                // then continues with DoLoadParameters.
                IEDMS_VaultHelper.GetAllFolders(Vault, new TEDMS_VaultFlagSet(), callback, null);
            }
            else
            {
                DoLoadParameters();
            }
        }

        private void Callback_OnRecieveResult(object sender, AsyncCallbackEventArgs e)
        {
            HandleLoadFoldersComplete(e.Result as IEDM_AsyncResult);
        }

        private void HandleLoadFoldersComplete(IEDM_AsyncResult result)
        {
            // Any other result type, including null from a failed cast, ends the run with
            // OnComplete and an empty Parameters list.
            if (result is IULB_FoldersResult folderResult)
            {
                AllFolders = IULB_FoldersResultHelper.GetFolders(folderResult);
                DoLoadParameters();
            }
            else
            {
                FireOnComplete();
            }
        }

        /// <summary>
        /// Calls after the folders loaded
        /// </summary>
        public virtual void DoLoadParameters()
        {
            // The base version searches nothing and only signals completion; each subclass
            // overrides it to start its own search.
            FireOnComplete();
        }

        /// <summary>
        /// You may do load the parameters in this method
        /// </summary>
        public virtual void InternalLoadParameters()
        {
            FireOnComplete();
        }

        public void Clear()
        {
            targetFolders.Clear();
            Parameters.Clear();
        }

        protected void FireOnComplete()
        {
            if (OnComplete != null)
            {
                OnComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only decoded vault parameter names can add to Result
        /// </summary>
        /// <param name="decodeVaultParamName"></param>
        public void AddParameter(string decodeVaultParamName)
        {
            // List.Contains uses ordinal, case-sensitive equality, so names that differ only in
            // case are both kept; the check is linear in the number of names collected.
            if (!Parameters.Contains(decodeVaultParamName))
            {
                Parameters.Add(decodeVaultParamName);
            }
        }

        /// <summary>
        /// Adds one MUST clause holding a nested query with a SHOULD wildcard for each target
        /// folder, so an item matches when its folder path matches any target; for example, folders
        /// A and B yield MUST(path A OR path B).
        /// </summary>
        protected void AddFolderPathCondition(IEDM_SearchConditionBooleanQuery root)
        {
            IEDM_SearchConditionBooleanQueryItem item = IEDM_SearchConditionBooleanQueryHelper.AddItem(root);
            IEDM_SearchConditionBooleanQueryItemHelper.SetOccur(item, TEDM_SearchConditionOccur.EDM_SCO_MUST);
            IEDM_SearchConditionBooleanQuery folderQuery = IEDM_SearchConditionBooleanQueryItemHelper.CreateBooleanCondition(item);

            for (int i = 0; i < targetFolders.Count; i++)
            {
                IEDM_SearchConditionBooleanQueryItem folderPathItem = IEDM_SearchConditionBooleanQueryHelper.AddItem(folderQuery);
                IEDM_SearchConditionBooleanQueryItemHelper.SetOccur(folderPathItem, TEDM_SearchConditionOccur.EDM_SCO_SHOULD);
                IEDM_SearchConditionWildcardQuery wildcard = IEDM_SearchConditionBooleanQueryItemHelper.CreateWildcardCondition(folderPathItem);
                IEDM_SearchConditionWildcardQueryHelper.GetTerm(wildcard).SetField(Helpers.EncodeVaultParamName(Helpers.CParamNameFolderFullPath));
                // Each GUID becomes a path through AllFolders, so the folder tree must be loaded
                // before this runs.
                IEDM_SearchConditionWildcardQueryHelper.GetTerm(wildcard).SetValue(Helpers.FolderVaultPath(targetFolders[i], AllFolders));
            }
        }

        protected void AddObjectClassCondition(IEDM_SearchConditionBooleanQuery root)
        {
            IEDM_SearchConditionBooleanQueryItem item = IEDM_SearchConditionBooleanQueryHelper.AddItem(root);
            IEDM_SearchConditionBooleanQueryItemHelper.SetOccur(item, TEDM_SearchConditionOccur.EDM_SCO_MUST);
            IEDM_SearchConditionWildcardQuery componentIdWildcard = IEDM_SearchConditionBooleanQueryItemHelper.CreateWildcardCondition(item);
            IEDM_SearchConditionWildcardQueryHelper.GetTerm(componentIdWildcard).SetField(Helpers.EncodeVaultParamName(Helpers.CParamNameId));
            IEDM_SearchConditionWildcardQueryHelper.GetTerm(componentIdWildcard).SetValue("r_");
        }

        protected void AddContentTypeCondition(IEDM_SearchConditionBooleanQuery root)
        {
            IEDM_SearchConditionBooleanQueryItem item = IEDM_SearchConditionBooleanQueryHelper.AddItem(root);
            IEDM_SearchConditionBooleanQueryItemHelper.SetOccur(item, TEDM_SearchConditionOccur.EDM_SCO_MUST);
            IEDM_SearchConditionStrictQuery componentContentTypeStrict = IEDM_SearchConditionBooleanQueryItemHelper.CreateStrictCondition(item);
            IEDM_SearchConditionStrictQueryHelper.GetTerm(componentContentTypeStrict).SetField(Helpers.EncodeVaultParamName(Helpers.CParamNameContentType));
            // The expected content type value depends on whether the vault supports the
            // NewComponentName feature.
            IEDM_SearchConditionStrictQueryHelper.GetTerm(componentContentTypeStrict).SetValue(Vault.IsFeatureSupported(featureNewComponentName) ? "Component" : "Unified Component");
        }

        /// <summary>
        /// Returns true for the built-in system parameters in excludedParameters; callers use that
        /// to leave them out of the result.
        /// </summary>
        protected bool IsExceptedParam(string paramName)
        {
            return excludedParameters.Contains(paramName);
        }

        /// <summary>
        /// Widens the selection to whole subtrees: each listed GUID found in AllFolders contributes
        /// itself and all its descendants, and GUIDs not found stay listed without expansion; for
        /// example, A with children B and C gives A, B, C.
        /// </summary>
        protected void ExpandTargetFolders()
        {
            if (targetFolders != null && targetFolders.Any())
            {
                // A snapshot is enumerated, because ExpandTargetFolder adds to targetFolders.
                foreach (string targetFolderGuid in targetFolders.ToList())
                {
                    IULB_Folder targetFolder = FindFolderInList(AllFolders, targetFolderGuid);
                    if (targetFolder != null)
                    {
                        ExpandTargetFolder(targetFolder);
                    }
                }
            }
        }

        private void ExpandTargetFolder(IULB_Folder folder)
        {
            // The Contains check keeps a folder listed once even when it is both selected and a
            // descendant of another selected folder.
            if (!targetFolders.Contains(folder.GetGUID()))
            {
                targetFolders.Add(folder.GetGUID());
            }

            for (int i = 0; i < folder.GetSubFolderCount(); i++)
            {
                ExpandTargetFolder(IULB_FolderHelper.GetSubFolder(folder, i));
            }
        }

        /// <summary>
        /// Calls FindFolder on each top-level folder in turn and returns the first match, or null
        /// when nothing matches or the list is empty.
        /// </summary>
        private IULB_Folder FindFolderInList(IInterfaceList allFolders, string guid)
        {
            IULB_Folder rFolder = null;
            for (int i = 0; i < allFolders.GetCount(); i++)
            {
                if (allFolders.Get(i) is IULB_Folder folder)
                {
                    rFolder = IULB_FolderHelper.FindFolder(folder, guid);
                    if (rFolder != null)
                    {
                        break;
                    }
                }
            }

            return rFolder;
        }
        /// <summary>
        /// Compared by exact string equality, and the subclasses pass names already decoded by
        /// Helpers.DecodeVaultParamName.
        /// </summary>
        private readonly List<string> excludedParameters = new List<string>() { Helpers.CParamNameCat, Helpers.CParamNameContentType, Helpers.CParamNameItemHrid, Helpers.CParamNameLifeCycle, Helpers.CParamNameReleaseDate, Helpers.CParamNameReleaseDateNum, Helpers.CParamNameCreatedBy, Helpers.CParamNameReleaseNote, Helpers.CParamNameModifiedBy };
    }
}
