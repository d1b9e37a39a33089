/*
 * Builds the result text shown after a deletion. For items, successful edit results set the
 * message. Each failed result becomes a row, looked up first among the deleted items and then
 * among revisions of related items. A failure that matches neither is skipped. For folders, only
 * the message is built.
 */
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;

public class SummaryDeletionResultViewModel
{
    public SummaryDeletionResultViewModel(List<IULB_Item> items, List<IULB_ItemRevision> revisions, List<ALU_EditResult> deletionStatuses, List<SoftDeleteItemRelation> itemRelations)
    {
        ItemsDeletionResults = [];

        // Keyed by item GUID; ToDictionary throws if two items share a GUID.
        var guidsAndItems = items.ToDictionary(x => x.GetGUID());
        // Revisions of all related items, grouped by item GUID, so a failed related item can be
        // matched to them.
        var guidsAndRelatedItemsRevisions = itemRelations.SelectMany(x => x.RelatedItems.SelectMany(y => y.Revisions)).GroupBy(x => x.ItemGUID).ToDictionary(x => x.Key, x => x);

        var successfulStatuses = deletionStatuses.Where(x => x.Success).ToList();
        // With exactly one success the HRID of the item that succeeded is shown.
        MessageText = successfulStatuses.Count == 1 ? $"{(guidsAndItems.TryGetValue(successfulStatuses[0].GUID, out var done) ? done : items.First()).GetHRID()} was successfully deleted." : $"{successfulStatuses.Count} items were successfully deleted.";

        // "unsuccessful" could be soft deleted items and related ones
        var unsuccessfulStatuses = deletionStatuses.Where(x => !x.Success).ToList();
        IsAnyUnsuccessful = unsuccessfulStatuses.Any();
        foreach (var status in unsuccessfulStatuses)
        {
            if (!guidsAndItems.TryGetValue(status.GUID, out var item))
            {
                if (!guidsAndRelatedItemsRevisions.TryGetValue(status.GUID, out var revs))
                {
                    continue;
                }

                // The newest revision by CreatedAt describes the failed related item.
                var itemRev = revs.OrderBy(x => x.CreatedAt).LastOrDefault();
                ItemDeletionResultViewModel model = new(itemRev, status);
                ItemsDeletionResults.Add(model);
            }
            else
            {
                // For a selected item, the first revision with its GUID is used; if none matches,
                // null is passed.
                ItemDeletionResultViewModel model = new(revisions.FirstOrDefault(x => x.GetItemGUID() == status.GUID), status);
                ItemsDeletionResults.Add(model);
            }
        }
    }

    public SummaryDeletionResultViewModel(ALU_EditResultList result, List<IULB_Folder> ulbFolders)
    {
        var successfulStatuses = result.Results.Where(x => x.Success).ToList();
        // With one success the folder is found by GUID; if none matches, the HRID part of the
        // message is empty.
        MessageText = successfulStatuses.Count == 1 ? $"{ulbFolders.FirstOrDefault(x => x.GetGUID() == successfulStatuses[0].GUID)?.GetHRID()} folder was successfully deleted." : $"{successfulStatuses.Count} folders were successfully deleted.";
    }

    public List<ItemDeletionResultViewModel> ItemsDeletionResults { get; set; }
    public string MessageText { get; set; }
    public bool IsAnyUnsuccessful { get; set; }
}
