/*
 * Reads vault tags and task attributes into string maps keyed by GUID, with HRID values.
 * GetTagsAsync asks the vault for the tags of one fixed tag family through a callback and turns
 * that callback into a task with a TaskCompletionSource. It stores the filled map in a static
 * cache per vault GUID, and GetTags blocks on it through AsyncHelper.RunSync. Later calls return
 * the cached map unless it is empty or a refresh is forced. The parameter methods copy task
 * attributes into one map and skip entries with a blank GUID or HRID.
 */
using DXP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Threading;

namespace VaultExplorer.Common.Utils
{
    public class TaskAttributeUtils
    {
        /// <summary>
        /// A cache per vault GUID, whose entry for a vault is replaced by the callback.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Dictionary<string, string>> tagsDictionaries = new ConcurrentDictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Synchronous wrapper over GetTagsAsync that follows the same cache rules and blocks until
        /// the vault callback has fired.
        /// </summary>
        public static Dictionary<string, string> GetTags(IEDMS_Vault vault, bool forceRefresh = false)
        {
            return AsyncHelper.RunSync(() => GetTagsAsync(vault, forceRefresh));
        }

        public static async Task<Dictionary<string, string>> GetTagsAsync(IEDMS_Vault vault, bool forceRefresh = false)
        {
            var resultMap = new Dictionary<string, string>();
            if (vault == null)
            {
                // A null vault gets a new empty map, and nothing is cached for it.
                return resultMap;
            }

            var vaultGuid = vault.GetVaultGUID();
            // An empty cached map counts as a miss, so a vault that returned no tags, or whose
            // request failed, is queried again on the next call.
            if (tagsDictionaries.TryGetValue(vaultGuid, out var cachedMap) && cachedMap.Count > 0 && !forceRefresh)
            {
                return cachedMap;
            }

            // TrySetResult is used so that a repeated callback returns false instead of throwing
            // InvalidOperationException.
            var tcs = new TaskCompletionSource<Dictionary<string, string>>();
            var argFlags = new TEDMS_VaultFlagSet(TEDMS_VaultFlag.EDMSVaultFlag_IncludeObsolete);
            var asyncCallback = new AsyncCallbackDXP();
            asyncCallback.OnRecieveResult += (s, e) =>
            {
                var tagsResult = e.Result as IULB_TagsResult;
                if (tagsResult != null && tagsResult.GetOutput().GetSuccess())
                {
                    FillTagsMap(resultMap, tagsResult);
                }
                else
                {
                    // On failure the map stays empty but is still cached and returned, so callers
                    // can tell failure from a vault without tags only through the debug log.
                    var message = tagsResult?.GetOutput().GetMessage() ?? "Cannot get vault-tags in async way!";
                    Logger.Debug(message);
                }
                
                // This replaces any earlier map for the vault, also on a forced refresh. If two
                // refreshes overlap, the callback that runs last decides what stays cached.
                tagsDictionaries[vaultGuid] = resultMap;
                tcs.TrySetResult(resultMap);
            };

            vault.GetTagsForTagFamily("4D9E8D0B-5C9B-43FD-8668-DD6BDD97C109", argFlags, asyncCallback, null);
            return await tcs.Task;
        }

        public static IDictionary<string, string> GetAllTaskParameters(IEDMS_TaskExt task)
        {
            var parameters = new Dictionary<string, string>();
            var attributesSysPart = task.GetSystemParameters();
            var attributesUserPart = task.GetParameters();
            // User parameters are copied first and system parameters second, so when both hold the
            // same GUID the system value overwrites the user one.
            FillParametersMap(parameters, attributesUserPart);
            FillParametersMap(parameters, attributesSysPart);
            return parameters;
        }

        /// <summary>
        /// Copies every attribute with a non-empty GUID and HRID, overwriting an existing key. A
        /// null map or list is ignored.
        /// </summary>
        public static void FillParametersMap(IDictionary<string, string> targetParameters, IEDMS_TaskAttributeList sourceAttributes)
        {
            if (targetParameters == null || sourceAttributes == null) 
            {
                return;
            }

            var attributesCount = sourceAttributes.GetCount();
            for (var i = 0; i < attributesCount; i++)
            {
                var attribute = sourceAttributes.GetAttribute(i);
                if (attribute != null)
                {
                    var key = attribute.GetGUID();
                    if (!string.IsNullOrEmpty(key))
                    {
                        var value = attribute.GetHRID();
                        if (!string.IsNullOrEmpty(value))
                        {
                            targetParameters[key] = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive GUID match. It returns the first match's HRID,
        /// and returns an empty string for a null HRID and for no match alike.
        /// </summary>
        public static string GetFieldValue(IEDMS_TaskAttributeList attributes, string argFieldName)
        {
            var count = attributes.GetCount();
            for(var i=0;i<count;i++)
            {
                var attribute = attributes.GetAttribute(i);
                if (attribute.GetGUID() == argFieldName)
                {
                    return attribute.GetHRID() ?? string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A later tag with the same GUID overwrites an earlier one, and entries that are not
        /// IULB_Tag are skipped.
        /// </summary>
        private static void FillTagsMap(IDictionary<string, string> tagsMap, IULB_TagsResult tagsResult)
        {
            var tags = tagsResult.GetTags();
            var tagCount = tags.GetCount();
            for (var tagIndex = 0; tagIndex < tagCount; tagIndex++)
            {
                var tag = tags.Get(tagIndex) as IULB_Tag;
                if (tag != null)
                {
                    tagsMap[tag.GetGUID()] = tag.GetHRID();
                }
            }
        }
    }
}
