using DXP;

namespace VaultExplorer.Common.Interfaces.DynamicButtons
{
    /// <summary>
    /// The state that header buttons are shown for: vault, folder, revision and whether the
    /// explorer is modal.
    /// </summary>
    public interface IStateDescriptor
    {
        IEDMS_Vault Vault { get; set; }

        bool IsModal { get; set; }

        IULB_Folder Folder { get; set; }

        IULB_ItemRevision Revision { get; set; }
    }
}
