/*
 * Members to check before starting a drag, and to start, continue or cancel one. GetSelectedItems
 * returns the selected items as wrappers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Interfaces
{
    public interface IExternalDrag
    {
        bool CanStartDrag();
        void StartDrag();
        void CancelDrag();
        void ContinueDrag();

        IEnumerable<ItemWrapper> GetSelectedItems();
    }
}
