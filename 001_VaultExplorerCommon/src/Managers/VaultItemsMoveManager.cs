/*
 * Moves folders and items to another vault folder and gathers one result per moved record.
 * ExecuteMoveNodes handles a tree selection: it skips the move when the target is the selected
 * folder's current parent, then calls MoveFolderInVault, reports failures and hands the moved
 * nodes to a callback. Folder and item moves both end in DoMoveObjects, which sends move records
 * as async calls in batches of moveBatchSize, waits for all of them, and uses GetResultForMove to
 * match each GUID with the batch that carried it. Item moves then run
 * AssignComponentTypeForMovedComponents and, when something moved, ask for the target folder to be
 * refreshed.
 */
using DXP;
using System;
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.NotificationEntities;
using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Managers
{
    public static partial class VaultItemsMoveManager
    {
        public delegate void MoveTreeNodes(IList<ITreeNode> transferedNodes, string parentNode);
        private static readonly int moveBatchSize = 500;

        public static void ExecuteMoveNodes(IULB_Folder targetFolder, IList<ITreeNode> selection, IEDMS_Vault vault, string fieldNodeName, MoveTreeNodes treeMoveNodes)
        {
            // Only the first selected folder is looked up, so its parent stands for the parent of
            // the whole selection; if the lookup fails, parentGuidBeforeMove stays empty.
            var sourseFolder = selection.FirstOrDefault(i => i.Tag is IULB_Folder);
            var parentGuidBeforeMove = string.Empty;
            if (sourseFolder != null)
            {
                var sourceFoldersResult = vault.GetFoldersByGUID(((IEDM_Record)(sourseFolder.Tag as IULB_Folder)).GetGUID(), false, new TEDMS_VaultFlagSet(), null, null);
                sourceFoldersResult.WaitUntilDone(30);
                if (sourceFoldersResult.GetResult().GetSuccess() && sourceFoldersResult.GetFirstFolder() != null)
                {
                    parentGuidBeforeMove = sourceFoldersResult.GetFirstFolder().GetParentFolderGUID();
                }
            }

            // && binds before ||: the move runs when a target is given that differs from the old
            // parent, or when no target is given but an old parent was found. Example: a folder
            // under A dropped on A is skipped, and dropped on B it is moved.
            if (targetFolder != null && ((IEDM_Record)targetFolder).GetGUID() != parentGuidBeforeMove || (targetFolder == null && !string.IsNullOrWhiteSpace(parentGuidBeforeMove)))
            {
                var movedNodes = new List<ITreeNode>();
                var moveResultList = MoveFolderInVault(selection, targetFolder is null ? "" : ((IEDM_Record)targetFolder).GetGUID(), vault);
                try
                {
                    var errorMesseges = new List<string>();
                    // Results are paired by index with the selected nodes that carry a folder,
                    // since non-folder nodes are skipped when building the request.
                    var folderNodes = selection.Where(n => n.Tag is IULB_Folder).ToList();
                    for (int i = 0; i < folderNodes.Count && i < moveResultList.GetRecordsCount(); i++)
                    {
                        var currentNode = folderNodes[i];
                        var currentMoveResult = moveResultList.GetRecord(i);
                        if (!currentMoveResult.GetSuccess())
                        {
                            var currentError = currentMoveResult.GetMessage();
                            if (!string.IsNullOrWhiteSpace(currentError))
                            {
                                // Each line reads as the node's display value, a colon and the
                                // server message; a failure with a blank message is not reported,
                                // and that node is simply not treated as moved.
                                currentError = $"{currentNode.GetValue(fieldNodeName)}: {currentError}{Environment.NewLine}";
                                errorMesseges.Add(currentError);
                            }
                        }
                        else
                        {
                            movedNodes.Add(currentNode);
                        }
                    }
                    if (errorMesseges.Any())
                    {
                        MessageManager.Instance.ShowExtendedMessage(Resources.Title_MoveFolderErrors, Resources.Text_FoldersCouldNotBeMoved, errorMesseges);
                    }
                    foreach (var node in movedNodes)
                    {
                        var folder = node.Tag as IULB_Folder;
                        if (folder is not null)
                        {
                            // The tag is replaced with the folder fetched again by GUID after the
                            // move.
                            folder = vault.FolderByGUID(((IEDM_Record)folder).GetGUID());
                            node.Tag = folder;
                        }
                    }
                    // The callback gets only the nodes that moved, with the target GUID, or an
                    // empty string when there is no target.
                    treeMoveNodes?.Invoke(movedNodes, ((IEDM_Record)targetFolder)?.GetGUID() ?? "");

                }
                catch (Exception ex)
                {
                    // Any exception here is only logged at debug level, so the user sees nothing
                    // and the callback may not run.
                    Logger.Debug(ex);
                }
            }
        }

        public static IEDM_RecordResultList MoveFolderInVault(IList<ITreeNode> folders, string newParentFolderGuid, IEDMS_Vault vault)
        {
            // Returns null rather than an empty list for an empty selection.
            if (!folders.Any())
                return null;

            IInterfaceList folderList = vault.CreateInterfaceList();
            foreach (ITreeNode node in folders)
            {
                IULB_Folder folder = node.Tag as IULB_Folder;
                // Nodes whose tag is not a folder are skipped, so the request can hold fewer
                // records than the selection.
                if (folder is not null)
                {
                    IULB_MoveRecord moveFolder = vault.CreateMoveRecord();
                    moveFolder.SetGUID(((IEDM_Record)folder).GetGUID());
                    moveFolder.SetParentGUID(newParentFolderGuid);
                    folderList.Add(moveFolder);
                }
            }
            return DoMoveObjects(folderList, TEDM_ObjectClass.EDM_OC_ULB_Folder, vault);
        }

        private static IEDM_RecordResultList DoMoveObjects(IInterfaceList objectsToMove, TEDM_ObjectClass objectClass, IEDMS_Vault vault)
        {
            // Gets one record per move record, in input order, holding only the GUID until
            // GetResultForMove fills in success and message.
            var wholeResult = new EDM_RecordResultList();
            IInterfaceList subList = vault.CreateInterfaceList();
            IEDM_AsyncContext context = vault.CreateAsyncContext();
            IEDM_AsyncResultList resultList = vault.CreateAsyncResultList();
            for (int i = 0; i < objectsToMove.GetCount(); i++)
            {
                try
                {
                    // subList and context are set to null after each batch is sent, so a new list
                    // and context are made for the next batch; the first batch uses the ones
                    // created above.
                    if (subList is null)
                    {
                        subList = vault.CreateInterfaceList();
                        context = vault.CreateAsyncContext();
                    }

                    var moveItem = (objectsToMove.Get(i) as IULB_MoveRecord);

                    // Here we will collect all transmitted objects
                    var recordToAdd = wholeResult.AddRecord();
                    recordToAdd.SetGUID(moveItem.GetGUID());

                    subList.Add(moveItem);
                    // Marks the GUID in this batch's context so GetResultForMove can later find
                    // which async result carried it.
                    context.SetParameter(moveItem.GetGUID(), "true");
                    // A batch is sent when it reaches moveBatchSize or at the last input. Example:
                    // 1200 records go out as batches of 500, 500 and 200.
                    if (subList.GetCount() == moveBatchSize || i == objectsToMove.GetCount() - 1)
                    {
                        var result = vault.MoveObjects(subList, objectClass, new TEDMS_VaultFlagSet(), null, context);
                        resultList.Add(result);

                        subList = null;
                        context = null;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                }
            }

            // Integer division adds one step of 960 per full 2000 records: 1200 records give (1200
            // / 2000 + 1) * 960 = 960, and 2000 records give 1920.
            var waitTimeout = ((objectsToMove.GetCount() / (moveBatchSize * 4)) + 1) * 60 * 16;
            var isWaitFinished = resultList.WaitUntilDone(waitTimeout);

            // On timeout every record gets the same message, and the list is returned without
            // SetSuccess(true).
            if (!isWaitFinished)
            {
                for (int i = 0; i < wholeResult.GetRecordsCount(); i++)
                {
                    wholeResult.GetRecord(i).SetMessage("Request timed out.");
                }
                return wholeResult;
            }
            // Overall success starts true and turns false if any single record failed.
            wholeResult.SetSuccess(true);
            for (int i = 0; i < wholeResult.GetRecordsCount(); i++)
            {
                if (!GetResultForMove(wholeResult.GetRecord(i), resultList))
                {
                    wholeResult.SetSuccess(false);
                }
            }

            return wholeResult;
        }

        /// <summary>
        /// Fills one output record from the async results and returns its success. Only the first
        /// batch whose context marks this GUID is read. If no batch marks it, the record is left as
        /// it is and true is returned.
        /// </summary>
        private static bool GetResultForMove(IEDM_RecordResult outputResult, IEDM_AsyncResultList resultList)
        {
            bool operationSuccess = true;
            for (int i = 0; i < resultList.GetResultCount(); i++)
            {
                var result = resultList.GetResult(i) as IEDM_AsyncBasicResult;
                var batchMarker = result?.GetContext().GetParameter(outputResult.GetGUID(), String.Empty);
                // A blank marker means this GUID was not in that batch, or that the result is not
                // an IEDM_AsyncBasicResult.
                if (string.IsNullOrWhiteSpace(batchMarker))
                {
                    continue;
                }

                var operationResults = result.GetResult();
                for (int j = 0; j < operationResults.GetRecordsCount(); j++)
                {
                    var asyncResult = operationResults.GetRecord(j);
                    if (outputResult.GetGUID() == asyncResult.GetGUID())
                    {
                        outputResult.SetSuccess(asyncResult.GetSuccess());
                        outputResult.SetMessage(asyncResult.GetMessage());
                        break;
                    }
                }

                operationSuccess = outputResult.GetSuccess();
                if (operationSuccess)
                {
                    break;
                }
                // For a failure, the message comes from the record, else from the batch as a
                // whole, else it becomes Unknown error.
                if (string.IsNullOrWhiteSpace(outputResult.GetMessage()))
                {
                    outputResult.SetMessage(operationResults.GetMessage());
                }

                if (!string.IsNullOrWhiteSpace(outputResult.GetMessage()))
                {
                    break;
                }

                outputResult.SetMessage("Unknown error.");
                break;
            }

            return operationSuccess;
        }

        public static IEDM_RecordResultList MoveItemsInVault(IInterfaceList items, string targetFolderGUID, IEDMS_Vault vault)
        {
            if (vault is null || items is null || items.GetCount() == 0)
            {
                return new EDM_RecordResultList();
            }

            var records = Enumerable.Range(0, items.GetCount()).Select(items.Get);
            // Entries that are not IULB_Item are dropped; the GUIDs are read only when DoMoveItems
            // builds its move list.
            var itemGuids = records.OfType<IULB_Item>().Select(i => ((IEDM_Record)i).GetGUID());
            // Items whose content type GUID equals CContentTypeGUIDComponent, ignoring case, are
            // collected for AssignComponentTypeForMovedComponents.
            var componentGuids = new HashSet<string>(records.OfType<IULB_Item>()
                .Where(i => string.Equals(Constants.Constants.CContentTypeGUIDComponent, i.GetContentTypeGUID(), StringComparison.CurrentCultureIgnoreCase))
                .Select(i => ((IEDM_Record)i).GetGUID()));

            return DoMoveItems(itemGuids, componentGuids, targetFolderGUID, vault);
        }

        public static IEDM_RecordResultList MoveItemsInVault(IList<ItemWrapper> items, string targetFolderGUID, IEDMS_Vault vault)
        {
            if (vault is null || items is null || items.Count == 0)
            {
                return new EDM_RecordResultList();
            }

            var itemGuids = items.Select(i => i.GUID);
            var componentGuids = new HashSet<string>(items
                .Where(i => string.Equals(Constants.Constants.CContentTypeGUIDComponent, i.ContentTypeGUID, StringComparison.CurrentCultureIgnoreCase))
                .Select(i => i.GUID));

            return DoMoveItems(itemGuids, componentGuids, targetFolderGUID, vault);
        }

        private static IEDM_RecordResultList DoMoveItems(IEnumerable<string> itemGuids, ISet<string> componentGuids, string targetFolderGUID, IEDMS_Vault vault)
        {
            // Results follow the order of itemGuids, minus any GUID whose move record could not be
            // created.
            IEDM_RecordResultList result = DoMoveObjects(itemGuids.ConvertToInterfaceList(targetFolderGUID, vault), TEDM_ObjectClass.EDM_OC_ULB_Item, vault);

            AssignComponentTypeForMovedComponents(vault, targetFolderGUID, componentGuids, result);

            // The target folder is refreshed when any item moved.
            if (Enumerable.Range(0, result.GetRecordsCount()).Any(i => result.GetRecord(i).GetSuccess()))
            {
                var notificationManager = NotificationManager.Instance;
                var notification = new NotificationAddFolderListToForceRefresh
                {
                    IVEN_Instance = new Entities.SDK.Notifications.AddFolderListToForceRefreshNotification(new[] { targetFolderGUID })
                };

                notificationManager.SendNotification(notification);
            }

            return result;
        }

        /// <summary>
        /// Turns each GUID into a move record under targetFolderGUID. A GUID whose record creation
        /// throws is logged and left out, so the list may be shorter than the input.
        /// </summary>
        private static IInterfaceList ConvertToInterfaceList(this IEnumerable<string> itemGuids, string targetFolderGUID, IEDMS_Vault vault)
        {
            IInterfaceList list = vault.CreateInterfaceList();
            foreach (string itemGuid in itemGuids)
            {
                try
                {
                    IULB_MoveRecord moveItem = vault.CreateMoveRecord();
                    moveItem.SetGUID(itemGuid);
                    moveItem.SetParentGUID(targetFolderGUID);
                    list.Add(moveItem);
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                }
            }
            return list;
        }
    }
}
