using DXP;

namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// What a vault notification concerns: sender, parameters, vault, context, item and revision.
    /// </summary>
    public interface IVaultNotification
    {
        object Sender { get; set; }

        string Parameters { get; set; }

        IEDMS_Vault Vault { get; set; }

        IEDM_AsyncContext Context { get; set; }

        IULB_Item Item { get; set; }

        IULB_ItemRevision Revision { get; set; }
    }
}
