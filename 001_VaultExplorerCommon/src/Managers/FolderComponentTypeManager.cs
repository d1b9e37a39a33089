/*
 * Tags components in a vault folder with the component-type tag that LoadComponentTypeFromFolder
 * returns. Each public method builds a raw vault search. LoadComponents then pages through the
 * results into Component records, and ApplyComponentType sends the tag assignments as chunked
 * asynchronous requests and waits for all of them. The folder-wide path first asks the user,
 * through ConfirmAndExcludeTypedComponents, before overwriting a type a component already has; the
 * GUID-list path skips that step. Every step uses the vault and folder given to the constructor,
 * and failures travel as exceptions up to the public methods, which turn them into a false result
 * and an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using Altium.SDK;

namespace VaultExplorer.Common.Managers;

    public partial class FolderComponentTypeManager
    {
        private DXP.IEDMS_Vault vault;
        private DXP.IULB_Folder folder;

        /// <summary>
        /// Serves both as the search page size in CreateSearchOptions and as the offset step in
        /// LoadComponents, so paging stays consistent only while the two share this value.
        /// </summary>
        private const int SearchChunkSize = 2500;
        /// <summary>
        /// Maximum number of item-tag pairs sent in one AssignItemTags request; 1200 components
        /// become requests of 500, 500 and 200.
        /// </summary>
        private const int ItemTagChunkSize = 500;
        private const int BaseTimeout = 120; // seconds, the unit WaitUntilDone takes

        /// <summary>
        /// Pattern used in a NOT condition on ComponentType in
        /// ApplyComponentTypeFromFolderTemplateForComponents.
        /// </summary>
        private const string NonEmptyFieldValue = "?";
        /// <summary>
        /// Message a failed search carries when it found nothing; LoadComponents compares against
        /// it ignoring case and treats that failure as an empty page.
        /// </summary>
        private const string NoResultsErrorMsg = "No results found";


        public FolderComponentTypeManager(DXP.IEDMS_Vault vault, DXP.IULB_Folder folder)
        {
            this.vault = vault;
            this.folder = folder;
        }

        /// <summary>
        /// Returns true when LoadComponentTypeFromFolder yields no tag, since there is then nothing
        /// to apply, and after a successful run; any exception from searching, prompting or tagging
        /// is caught, and its message is returned through errorMessage together with false.
        /// </summary>
        public bool ApplyComponentTypeFromFolderTemplate(ref string errorMessage)
        {
            try
            {
                var tag = LoadComponentTypeFromFolder();
                if (tag is null)
                {
                    return true;
                }

                // The query is an AND of: components in this folder, of the content type name the
                // vault supports, whose ComponentType does not match the wildcard built from the
                // tag's HRID, whose Id matches the given pattern, and that are the latest
                // revision, so older revisions are never tagged.
                var searchOptions = CreateSearchOptions();

                var booleanQuery = searchOptions.CreateBooleanCondition();
                booleanQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd,
                                                         "FolderGUID",
                                                         folder.GetGUID(), false);
                // The content type name depends on whether the vault reports the NewComponentName
                // feature.
                booleanQuery.AddEncodedStrictCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd,
                                                       "ContentType",
                                                       vault.IsFeatureSupported("NewComponentName") ? "Component" : "Unified Component");
                booleanQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurNot,
                                                         "ComponentType",
                                                         "*" + tag.GetHRID() + "\\", false);
                booleanQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd,
                                                         "Id",
                                                         @"r_", false);
                booleanQuery.AddEncodedStrictCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd,
                                                         "LatestRevision",
                                                         "1");


                // Order matters: components must be loaded before the user is asked about them,
                // and ApplyComponentType only sees those left after the rejected ones have been
                // removed.
                List<Component> components = new List<Component>();
                LoadComponents(searchOptions, components);
                ConfirmAndExcludeTypedComponents(tag, components);
                ApplyComponentType(tag, components);


                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Tags only the components whose item GUIDs are given, wherever they are stored; an empty
        /// sequence returns true before the folder tag is even loaded. No confirmation is asked
        /// here, and errors are reported as in ApplyComponentTypeFromFolderTemplate.
        /// </summary>
        public bool ApplyComponentTypeFromFolderTemplateForComponents(IEnumerable<string> componentGuids, ref string errorMessage)
        {
            try
            {
                if (!componentGuids.Any())
                {
                    return true;
                }

                var tag = LoadComponentTypeFromFolder();
                if (tag is null)
                {
                    return true;
                }

                var components = new List<Component>();

                var searchOptions = CreateSearchOptions();
                var booleanQuery = searchOptions.CreateBooleanCondition();
                booleanQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd, "Id", @"r_", false);
                booleanQuery.AddEncodedStrictCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd, "LatestRevision", "1");
                // Excludes components whose ComponentType matches NonEmptyFieldValue, so only
                // those this pattern lets through reach ApplyComponentType.
                booleanQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurNot, "ComponentType", NonEmptyFieldValue);

                // The item GUIDs go into a nested group that is ANDed with the conditions above,
                // with each GUID ORed inside it, so a result must match at least one given GUID as
                // well as every outer condition.
                var itemGuidsQuery = booleanQuery.AddItem();
                itemGuidsQuery.SetOccur(DXP.TEDM_SearchConditionOccur.SearchConditionOccurAnd);

                var itemGuidQuery = itemGuidsQuery.CreateBooleanCondition();

                foreach (var componentGuid in componentGuids)
                {
                    itemGuidQuery.AddEncodedWildcardCondition(DXP.TEDM_SearchConditionOccur.SearchConditionOccurOr, "ItemGUID", componentGuid, false);
                }

                LoadComponents(searchOptions, components);

                ApplyComponentType(tag, components);

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }            
        }

        /// <summary>
        /// Runs the search and appends every returned item to components, fetching further pages by
        /// offset until the reported total hit count is covered.
        /// </summary>
        private void LoadComponents(DXP.IEDM_RawSearchOptions searchOptions, IList<Component> components)
        {
            void ProcessSearchResult(DXP.IEDM_AsyncRawSearchResult rawSearchResult)
            {
                // A null result, or any unsuccessful result other than the no-results message,
                // aborts the whole load with an exception, so a partly loaded list never reaches
                // the tagging step.
                if(rawSearchResult is null)
                {
                    throw new ArgumentNullException("Failed to retrieve components in folder " + folder.GetHRID());
                }

                if (!rawSearchResult.GetResult().GetSuccess() && !string.Equals(rawSearchResult.GetResult().GetMessage(), NoResultsErrorMsg, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new TimeoutException("Failed to retrieve components in folder " + folder.GetHRID() + Environment.NewLine + rawSearchResult.GetResult().GetMessage() + " ");
                }

                // Each search item becomes one Component keyed by its revision GUID, with the item
                // GUID, HRID, comment and current type read from the item's parameters.
                for (int i = 0; i < rawSearchResult.GetResult().GetSearchItemCount(); i++)
                {
                    var item = rawSearchResult.GetResult().GetSearchItem(i);
                    components.Add(new Component
                    {
                        RevisionGuid = item.GetGUID(),
                        ItemGuid = item.GetParameter("ItemGUID"),
                        ItemHrid = item.GetParameter("ItemHRID"),
                        Comment = item.GetParameter("Comment"),
                        ComponentType = item.GetParameter("ComponentType")
                    });
                }
            }

            int totalHits = default;
            int processedHits = default;


            // The first request uses offset zero; its total hit count decides how many more pages
            // are needed.
            var searchResult = vault.RawSearchVault(searchOptions, VaultFlagSetAdapter.Transactional);
            ProcessSearchResult(searchResult);

            totalHits = searchResult.GetResult().GetTotalHits();
            processedHits = components.Count;

            if (totalHits - processedHits > 0)
            {
                // processedHits grows by the page size rather than by the number of items
                // received. For example, with 6000 hits the first page gives 2500, then offsets
                // 2500 and 5000 are fetched and the count reaches 7500, ending the loop after
                // three requests.
                while (totalHits - processedHits > 0)
                {
                    searchOptions.SetOffset(processedHits);
                    searchResult = vault.RawSearchVault(searchOptions, VaultFlagSetAdapter.Transactional);
                    ProcessSearchResult(searchResult);
                    processedHits += SearchChunkSize;
                }
            }
        }

        /// <summary>
        /// Fetches links for all revisions in one call, with the GUIDs joined by '|', then drops
        /// every component whose revision GUID is the parent of a link with HRID ComponentTemplate.
        /// </summary>
        private void ExcludeTemplateLinkedComponents(List<Component> components)
        {
            var linkResult = vault.GetItemRevisionLinks(string.Join("|", components.Select(c => c.RevisionGuid)), string.Empty, VaultFlagSetAdapter.Transactional);
            components.RemoveAll(c =>
                linkResult
                    .AsEnumerable()
                    .Where(link => string.Equals(link.GetHRID(), "ComponentTemplate", StringComparison.CurrentCultureIgnoreCase))
                    .Select(link => link.GetParentItemRevisionGUID())
                    .Contains(c.RevisionGuid));
        }

        /// <summary>
        /// Shows one dialog per component that already has a type, asking whether to overwrite it,
        /// and removes the components the user declined. Components without a type are never asked
        /// about and always stay in the list.
        /// </summary>
        private void ConfirmAndExcludeTypedComponents(DXP.IULB_Tag tag, List<Component> components)
        {
            //Cache user answers
            var excludedComponents = new List<Component>();
            // The last dialog answer and the checkbox state carry over between iterations, which
            // is how a "do this for the rest" choice applies to later components.
            DXP.TaskDialogResult dialogResult = 0;
            bool sameForRest = false;

            bool IsRejected() => dialogResult == DXP.TaskDialogResult.TaskResultCancel || dialogResult == DXP.TaskDialogResult.TaskResultNo;

            //Confirm if component type will be overriden by newly created
            foreach (var component in components.Where(c => !string.IsNullOrEmpty(c.ComponentType)))
            {
                // After a No or Cancel with the checkbox ticked, every later typed component is
                // excluded without another dialog. Before the first dialog sameForRest is false,
                // so this branch cannot run yet.
                if (IsRejected() && sameForRest)
                {
                    excludedComponents.Add(component);
                    continue;
                }

                dialogResult = DXP.Utils.RunTaskDialogEx("Change component type", 
                                                         $"Component Type for {component.Name}, stored in  {folder.GetHRID()}, will be changed. \nDo you wish to change the component type? (this cannot be undone)",                                                                   
                                                         new List<string>
                                                         {
                                                             $"Change component type for {component.Name}\n Change component type from {component.ComponentType} to {tag.GetHRID()}",
                                                             $"Don't change component type for {component.Name}\n Keep component type as {component.ComponentType}",
                                                         },
                                                         DXP.TaskDialogIcon.TaskDialogWarning,
                                                         true,
                                                         "Do this for rest of components in current folder",
                                                         ref sameForRest);

                // A Yes with the checkbox ticked ends the loop, so all remaining components are
                // kept and tagged without asking.
                if (dialogResult == DXP.TaskDialogResult.TaskResultYes && sameForRest)
                {
                    break;
                }

                if (IsRejected())
                {
                    excludedComponents.Add(component);
                }
            }

            // Component has no Equals override, so Contains matches the very instances collected
            // above.
            components.RemoveAll(c => excludedComponents.Contains(c));
        }

        /// <summary>
        /// Does nothing for an empty list. Otherwise it queues one AssignItemTags request per chunk
        /// into a shared async result list, waits for all of them together, then checks each
        /// result.
        /// </summary>
        private void ApplyComponentType(DXP.IULB_Tag tag, IList<Component> components)
        {
            if(components.Count == 0)
            {
                return;
            }

            DXP.IEDM_AsyncResultList assignmentResultList = vault.CreateAsyncResultList();

            string componentTypeTagGuid = tag.GetGUID();

            foreach (var componentChunk in CommonExtensions.Chunk(components, ItemTagChunkSize))
            {
                var itemTagList = vault.CreateInterfaceList();

                foreach (var component in componentChunk)
                {
                    // Each item tag pairs a component's item GUID with the tag's GUID, so the tag
                    // is set per item, not per revision.
                    var itemTag= vault.CreateItemTag();

                    itemTag.SetItemGUID(component.ItemGuid);
                    itemTag.SetTagGUID(componentTypeTagGuid);

                    itemTagList.Add(itemTag);
                }

                if (itemTagList.GetCount() > 0)
                {
                    assignmentResultList.Add(vault.AssignItemTags(itemTagList, new DXP.TEDMS_VaultFlagSet(), null, null));
                }
            }

            // The timeout grows with the number of requests. For example, 1200 components make 3
            // chunks, giving 3 × 120 = 360 seconds.
            if (!assignmentResultList.WaitUntilDone(BaseTimeout * assignmentResultList.GetResultCount()))
            {
                throw new TimeoutException("Failed to apply component type from folder " + folder.GetHRID()
                                            + Environment.NewLine + " Request Timeout");
            }

            // Results are checked only after every request has finished; the first failed request
            // raises an exception carrying its first error message.
            for (int i = 0; i < assignmentResultList.GetResultCount(); i++)
            {
                var assignTagResult = assignmentResultList.GetResult(i) as DXP.IULB_ItemTagsResult;
                if (!assignTagResult.GetResult().GetSuccess())
                {
                    throw new Exception("Failed to apply component type from folder " + folder.GetHRID()
                                        + Environment.NewLine + assignTagResult.GetResult().GetFirstErrorMessage());
                }
            }
        }

        /// <summary>
        /// Results are ordered by score, ACL entries are left out, and each page holds
        /// SearchChunkSize items, the step LoadComponents uses to advance its offset.
        /// </summary>
        private DXP.IEDM_RawSearchOptions CreateSearchOptions()
        {
            var searchOptions = EDP.Utils.CreateEDMS_RawSearchOptions();
            searchOptions.SetSearchOrder("<score>");
            searchOptions.SetExcludeACLEntries(true);
            searchOptions.SetPageSize(SearchChunkSize);
            return searchOptions;
        }
    }
