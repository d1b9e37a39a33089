/*
 * Folder-level view. SetState loads it for a vault, a folder and an async context, and the item,
 * revision and aspect name can be set. UserControl returns the control to host.
 */
using System.Windows.Forms;
using DXP;

namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderAspectView
    {
        void SetState(IEDMS_Vault vault, IULB_Folder folder, IEDM_AsyncContext context);
        
        IULB_Item Item { get; set; }
        IULB_ItemRevision Revision { get; set; }
        string AspectName { get; set; }
        UserControl UserControl { get; }        
    }
}
