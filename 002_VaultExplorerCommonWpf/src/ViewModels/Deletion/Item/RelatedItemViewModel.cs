/*
 * Turns a vault item into display values for one related-item row: its content type GUID, HRID and
 * friendly type name, plus the comment and description of its newest revision.
 */
using System.Linq;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using VaultExplorer.Common.Constants;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;

public class RelatedItemViewModel
{
    public RelatedItemViewModel(ALU_Item item)
    {
        ContentTypeGuid = item.ContentTypeGUID;
        Hrid = item.HRID;
        // Newest revision by CreatedAt; an item with no revisions leaves Name and Description
        // null.
        var revision = item.Revisions.OrderBy(x => x.CreatedAt).LastOrDefault();
        ContentType = Constants.Constants.GetFriendlyNameFromContentTypeGUID(item.ContentTypeGUID);
        Name = revision?.Comment;
        Description = revision?.Description;
    }

    public string ContentTypeGuid { get; }
    public string Hrid { get; }
    public string ContentType { get; }
    public string Description { get; }
    public string Name { get; }
}
