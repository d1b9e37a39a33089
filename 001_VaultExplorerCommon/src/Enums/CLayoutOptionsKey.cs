/*
 * Keys for stored layout options. The values run from 0 to 6 in declared order, so reordering the
 * members shifts them.
 */
namespace VaultExplorer.Common.Enums
{
    public enum CLayoutOptionsKey
    {
        Vault,
        VaultExplorer,
        ReleaseVaultPanel,
        UserDefinedBrowseItems,
        AcquisitionManager,
        CreateItemForm,
        LayoutOptions_Folder,
    }
}
