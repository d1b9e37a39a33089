/*
 * Returns the task stream items for a task identified by a GUID string.
 */
using System.Collections.Generic;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Interfaces
{
    public interface ITaskStreamListProvider
    {
        IEnumerable<TaskStreamItem> GetItems(string taskGuId);
    }
}
