/*
 * Contract for one aspect view of an item revision. SetState loads it for a vault, an item and a
 * revision, while IsLoaded and OnLoadFinish report completion. The three summary texts cover the
 * ready, retrieving and empty states.
 */
using System;
using System.Windows.Forms;
using DXP;

namespace VaultExplorer.Common.Interfaces
{
    public interface IAspectView
    {
        string Name { get; }        
        string DisplayName { get; }
        
        string SummaryText { get; set; }
        string RetrievingSummaryText { get; set; }
        string NoSummaryText { get; }

        UserControl UserControl { get; }
        
        bool IsLoaded { get; set; }

        event EventHandler OnLoadFinish;
        
        void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision);       
    }
}
