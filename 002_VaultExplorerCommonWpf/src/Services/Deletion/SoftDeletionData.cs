using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Altium.Sdk.DxpAppServer;
using DXP;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Wpf.Services.Deletion
{
    /// <summary>
    /// Represents the data for a soft deletion operation.
    /// </summary>
    public class SoftDeletionData
    {
        /// <summary>
        /// The vault supplies both the service URL and the session used by the usage query.
        /// </summary>
        public IEDMS_Vault Vault { get; }

        /// <summary>
        /// Gets the items that are being soft-deleted.
        /// </summary>
        public List<IULB_Item> Items { get; }

        /// <summary>
        /// Gets the revisions that are being soft-deleted.
        /// </summary>
        public List<IULB_ItemRevision>? Revisions { get; }

        /// <summary>
        /// Gets the GUIDs of the ALU items being soft-deleted.
        /// </summary>
        public List<string> ItemsGuids { get; }

        /// <summary>
        /// Gets or sets the task that will fetch the usage of the soft-deleted items, if any.
        /// This is lazily evaluated.
        /// </summary>
        public Lazy<Task<SoftDeleteRelationsAndUsage>>? Usage { get; set; }

        public SoftDeletionData(IEDMS_Vault vault, List<IULB_Item> items, List<IULB_ItemRevision>? revisions)
        {
            Vault = vault;
            Items = items;
            Revisions = revisions;
            // GUIDs are captured now, so later changes to Items do not change the query.
            ItemsGuids = [.. items.Select(x => x.GetGUID())];
            // The usage request is only sent when Usage.Value is first read, and the same task is
            // reused after that.
            Usage = new Lazy<Task<SoftDeleteRelationsAndUsage>>(GetUsageAsync);
        }

        private Task<SoftDeleteRelationsAndUsage> GetUsageAsync()
        {
            // A fresh client carries the vault's current session handle, so the query runs under
            // the user's session.
            var vaultClient = new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(Vault))
            {
                SessionID = Vault.GetSessionHandle()
            };

            return vaultClient.GetALU_SoftDeleteRelationsAsync(ItemsGuids);
        }
    }
}
