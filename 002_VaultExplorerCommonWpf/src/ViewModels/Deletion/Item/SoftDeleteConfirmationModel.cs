/*
 * Builds the texts and groups for a dialog that confirms moving items or folders into the trash.
 * The item constructor groups items by component type or content type and picks singular or plural
 * wording by count. It then starts loading related items from the usage result in
 * SoftDeletionData. The folder constructor groups folders by folder type, forces related-item
 * removal and loads no related items. Both constructors sort groups with components first and then
 * by header, and expose the trash URL and a go-to-trash command.
 */
using Altium.Controls.Wpf.Dialogs;
using DXP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Services.Deletion;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;

public class SoftDeleteConfirmationModel : ViewModelBase
{
    /// <summary>
    /// Content type GUID that marks an item as a component; it is compared with each item's content
    /// type and with the content type mapped from a folder type.
    /// </summary>
    private const string ComponentContentTypeGuid = "CB3C11C4-E317-11DF-B822-12313F0024A2";
    /// <summary>
    /// Folder type whose name is shown as "Generic" instead of the name looked up by folder type.
    /// </summary>
    private const string GenericFolderTypeGuid = "28E8A24F-56A4-4384-93B1-BEC0FB2687AD";

    private readonly SoftDeletionData softDeletionData;
    private readonly List<IULB_Item> items;
    private readonly IEDMS_Vault vault;
    private ICommand gotoTrashCommand;
    private bool isShowRelatedItems;
    private bool isRelatedItemsLoading;
    private bool isNoRelatedItems;
    private string showRelatedItemsButtonText;

    public SoftDeleteConfirmationModel(SoftDeletionData softDeletionData)
    {
        this.softDeletionData = softDeletionData;
        items = softDeletionData.Items;
        vault = softDeletionData.Vault;

        // Keeps the first revision of each item GUID, so several revisions of one item cannot make
        // ToDictionary fail on a duplicate key.
        var revisionsByItemGuid = softDeletionData.Revisions.GroupBy(x => x.GetItemGUID()).ToDictionary(x => x.Key, x => x.First());
        var contentTypes = items.Select(x =>
        {
            var contentTypeGuid = x.GetContentTypeGUID();
            var isComponent = contentTypeGuid == ComponentContentTypeGuid;
            string componentType = null;

            if (isComponent)
            {
                // An item without a matching revision keeps a null componentType and is grouped by
                // its content type instead.
                revisionsByItemGuid.TryGetValue(x.GetGUID(), out var revision);
                componentType = revision?.GetParameterByName("ComponentType");
                if (!string.IsNullOrEmpty(componentType))
                {
                    // ComponentType is treated as a backslash path: trailing backslashes are
                    // trimmed so GetFileName returns the last segment, e.g. A\B\ gives B.
                    componentType = System.IO.Path.GetFileName(componentType.TrimEnd('\\'));
                }
            }

            var name = ContentTypeHelper.GetFriendlyContentTypeExtended(contentTypeGuid);
            return (contentTypeGuid, name, isComponent, componentType, hrid: x.GetHRID());
        }).ToArray();

        // A component with a known component type is grouped by that type; every other item is
        // grouped by content type GUID. Two components of one type plus one other item give two
        // groups.
        var groupedContentTypes = contentTypes.GroupBy(x => !x.isComponent || string.IsNullOrEmpty(x.componentType) ? x.contentTypeGuid : x.componentType).ToArray();
        // A single item is headed by its HRID. Otherwise each group is headed by its component
        // type or friendly name, followed by the count in parentheses.
        var itemGroups = groupedContentTypes.Count() == 1 && groupedContentTypes.First().Count() == 1
            ? new[] { groupedContentTypes.First().First() }.Select(x => new ItemsGroupForDeletionViewModel(x.hrid, x.contentTypeGuid, x.isComponent, null))
            : groupedContentTypes.Select(x =>
            {
                var first = x.First();
                var contentType = first.isComponent && !string.IsNullOrEmpty(first.componentType) ? first.componentType : first.name;
                return new ItemsGroupForDeletionViewModel($"{contentType} ({x.Count()})", x.First().contentTypeGuid, first.isComponent, null);
            });

        // Components first, then alphabetical by header; ToList fixes this order for binding.
        ItemGroups = itemGroups.OrderByDescending(x => x.IsComponent).ThenBy(x => x.Header).ToList();

        // Components are named only when every item is one; with no items at all, All is true and
        // Count is 0, so the plural question is used.
        if (contentTypes.All(x => x.contentTypeGuid == ComponentContentTypeGuid))
        {
            QuestionForUser = contentTypes.Count() == 1 ? "Delete component?" : "Delete components?";
        }
        else
        {
            QuestionForUser = "Delete items?";
        }

        MessageTextPart1 = contentTypes.Count() == 1 ? "Item will be moved into the" : "Items will be moved into the";

        TrashUrl = GotoTrashCommand.GetTrashUrl(vault);
        // Item deletion starts with related-item removal switched off, unlike folder deletion.
        IsRemoveRelatedItems = false;
        ShowRelatedItemsButtonText = $"related items";

        // Not awaited: the constructor returns before related items arrive, and
        // IsRelatedItemsLoading reports progress.
        RetrieveRelatedItemsAsync();
    }

    public SoftDeleteConfirmationModel(IEDMS_Vault vault, List<IULB_Folder> folders)
    {
        this.vault = vault;
        var groupedContentTypes = folders.Select(x =>
        {
            var folderType = x.GetFolderTypeGUID();
            var name = folderType == GenericFolderTypeGuid ? "Generic" : ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(folderType);
            var hrid = x.GetHRID();
            return (FolderType: folderType, ContentTypeName: name, Hrid: hrid);
        }).GroupBy(x => x.FolderType).ToArray();

        IEnumerable<ItemsGroupForDeletionViewModel> itemGroups;
        // A single folder is headed by its HRID; the question and message use the singular form.
        if (groupedContentTypes.Length == 1 && groupedContentTypes.First().Count() == 1)
        {
            QuestionForUser = "Delete folder?";
            MessageTextPart1 = "Folder with content will be moved into the";

            var x = groupedContentTypes.First().First();
            var contentTypeName = x.ContentTypeName;
            var hrid = x.Hrid;
            var isComponent = ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(x.FolderType) == ComponentContentTypeGuid;

            itemGroups = new[] { new ItemsGroupForDeletionViewModel(hrid, x.FolderType, isComponent, contentTypeName) };
        }
        else
        {
            QuestionForUser = "Delete folders?";
            MessageTextPart1 = "Folders with content will be moved into the";

            itemGroups = groupedContentTypes.Select(x =>
            {
                var first = x.First();
                var contentTypeName = first.ContentTypeName;
                // A group of one folder keeps the HRID as header; a larger group reads as type
                // name, Folder and count, e.g. two folders of one type give name Folder (2).
                var groupName = x.Count() == 1 ? first.Hrid : $"{first.ContentTypeName} Folder ({x.Count()})";
                var isComponent = ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(first.FolderType) == ComponentContentTypeGuid;

                return new ItemsGroupForDeletionViewModel(groupName, first.FolderType, isComponent, contentTypeName);
            });
        }

        ItemGroups = itemGroups.OrderByDescending(x => x.IsComponent).ThenBy(x => x.Header).ToList();

        TrashUrl = GotoTrashCommand.GetTrashUrl(vault);
        ShowRelatedItemsButtonText = $"related items";
        IsRemoveRelatedItems = true;
        // Folder deletion always removes related items. softDeletionData stays unset here and
        // RetrieveRelatedItemsAsync is not called, so RelatedItems is not filled.
        IsForceRemoveRelatedItems = true;
    }

    /// <summary>
    /// async void, so an exception from the usage query is caught here; the finally block still
    /// clears the loading flag and notifies the view.
    /// </summary>
    private async void RetrieveRelatedItemsAsync()
    {
        try
        {
            IsRelatedItemsLoading = true;
            var data = await softDeletionData.Usage.Value;
            // A new list is filled and announced once from the finally block, because RelatedItems
            // has a plain setter.
            RelatedItems = [];

            foreach (var item in data.SoftDeleteItemRelations)
            {
                foreach (var rel in item.RelatedItems)
                {
                    RelatedItemViewModel model = new(rel);
                    RelatedItems.Add(model);
                }
            }

            IsNoRelatedItems = !RelatedItems.Any();
            // The button text gains the count, e.g. related items (4).
            ShowRelatedItemsButtonText = $"related items ({RelatedItems.Count})";
        }
        catch (Exception)
        {
            // The related items stay unavailable when the usage query fails.
        }
        finally
        {
            IsRelatedItemsLoading = false;
            RaisePropertyChanged(nameof(RelatedItems));
        }
    }

    public List<ItemsGroupForDeletionViewModel> ItemGroups { get; set; }
    public string QuestionForUser { get; set; }
    public string MessageTextPart1 { get; set; }
    public bool IsRemoveRelatedItems { get; set; }
    public List<RelatedItemViewModel> RelatedItems { get; private set; }
    public bool IsShowRelatedItems { get => isShowRelatedItems; set => Set(ref isShowRelatedItems, value); }
    public bool IsForceRemoveRelatedItems { get; private set; }
    public Uri TrashUrl { get; private set; }
    /// <summary>
    /// Created on first use, then reused.
    /// </summary>
    public ICommand GoToTrashCommand => gotoTrashCommand ??= GotoTrashCommand.Create(vault);
    public bool IsRelatedItemsLoading { get => isRelatedItemsLoading; set => Set(ref isRelatedItemsLoading, value); }
    public bool IsNoRelatedItems { get => isNoRelatedItems; set => Set(ref isNoRelatedItems, value); }
    public string ShowRelatedItemsButtonText { get => showRelatedItemsButtonText; set => Set(ref showRelatedItemsButtonText, value); }
}
