/*
 * Provides a plain property bag describing a vault notification: sender, parameter text, vault,
 * async context, item and revision, all settable and unchecked.
 */
using VaultExplorer.Common.Interfaces;

using DXP;

namespace VaultExplorer.Common.Entities
{
    public class VaultNotification : IVaultNotification
    {
        public object Sender { get; set; }
        public string Parameters { get; set; }
        public IEDMS_Vault Vault { get; set; }
        public IEDM_AsyncContext Context { get; set; }
        public IULB_Item Item { get; set; }
        public IULB_ItemRevision Revision { get; set; }
    }
}
