/*
 * Revision details pane. UpdateUI builds it from a list of aspects, a content type GUID and vault
 * data, and SetState loads a vault, an item and a revision with a parameter string.
 * SaveCurrentState persists the pane through an async context, and AnyAspects reports whether it
 * has aspects to show.
 */
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;

namespace VaultExplorer.Common.Interfaces
{
    public interface IRevisionDetailsView
    {
        RevisionDetailsFrame DetailsFrame { get; set; }
        string Id { get; set; }
        bool AnyAspects { get;}

        void ShowEmptyMessage(bool show = true);
        void UpdateUI(List<AspectViewInfo> aspects, string contentTypeGuid, IVaultNotification vaultData);

        void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision, string parameters);
        void SaveCurrentState(IEDM_AsyncContext context);
        
        void NotifyItemsDeleted(List<string> itemGuids);

    }
}
