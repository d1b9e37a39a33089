/*
 * Plain data holder that carries a vault, a folder, an item revision and a modal flag together as
 * one IStateDescriptor value.
 */
using DXP;
using VaultExplorer.Common.Interfaces.DynamicButtons;

namespace VaultExplorer.Common.Entities.Common
{
    public class StateDescriptor : IStateDescriptor
    {
        public IEDMS_Vault Vault { get; set; }
        public bool IsModal { get; set; }
        public IULB_Folder Folder { get; set; }
        public IULB_ItemRevision Revision { get; set; }
    }
}
