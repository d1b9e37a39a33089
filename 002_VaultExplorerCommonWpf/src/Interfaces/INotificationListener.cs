/*
 * Internal contract for being told which items, given as GUID strings, were deleted.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    interface INotificationListener
    {
        void NotifyItemsDeleted(List<string> itemGuids);
    }
}
