/*
 * Pairs a plugin descriptor with its aspect view and passes vault, item and revision on to the
 * view only when something relevant has changed.
 */
using Altium.Controls.Wpf;
using DXP;
using VaultExplorer.Common.Interfaces;
using IAspectView = DXP.IAspectView;

namespace VaultExplorer.Common.Classes
{
    public class AspectViewInfo
    {
        private IEDMS_Vault currentVault = default;
        private IULB_Item currentItem = default;
        private IULB_ItemRevision currentRevision = default;

        public IPluginDescriptor PluginDescriptor { get; }

        public IAspectView AspectView { get; }

        public AspectViewInfo(IPluginDescriptor pluginDescriptor, IAspectView aspectView)
        {
            PluginDescriptor = pluginDescriptor;
            AspectView = aspectView;
        }

        public void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision)
        {
            // Compared by GUID, with null on both sides counting as equal; repeating the same
            // selection does nothing unless the descriptor asks for a refresh.
            if (PluginDescriptor.IsRefreshNeeded ||
                currentVault?.GetVaultGUID() != vault?.GetVaultGUID() ||
                currentItem?.GetGUID() != item?.GetGUID()  ||
                currentRevision?.GetGUID() != revision?.GetGUID() )
            {
                // The flag is cleared first, and the assignments inside the call record what the
                // view was last given.
                PluginDescriptor.IsRefreshNeeded = false;
                AspectView.SetState(currentVault = vault, currentItem = item, currentRevision = revision);
            }
        }
    }
}
