/*
 * Flattens an item revision and the edit result for it into display strings. It accepts either of
 * two revision representations.
 */
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Item
{
    public class ItemDeletionResultViewModel
    {
        public ItemDeletionResultViewModel(ALU_ItemRevision revision, ALU_EditResult status)
        {
            Hrid = revision.ItemHRID;
            // Name holds the revision's comment, not an item name.
            Name = revision.Comment;
            StatusMessage = status.Message;
            ContentTypeGuid = revision.ContentTypeGUID;
        }

        /// <summary>
        /// A null revision gives null Hrid, Name and ContentTypeGuid. The status is dereferenced in
        /// both constructors, so it must not be null.
        /// </summary>
        public ItemDeletionResultViewModel(IULB_ItemRevision revision, ALU_EditResult status)
        {
            Hrid = revision?.GetItemHRID();
            Name = revision?.GetComment();
            StatusMessage = status.Message;
            ContentTypeGuid = revision?.GetContentTypeGUID();
        }

        public string Hrid { get; }
        public string Name { get; }
        public string StatusMessage { get; }
        public string ContentTypeGuid { get; }
    }
}
