/*
 * Extends the async result list with adding results, reading one by index, testing membership and
 * removing a result.
 */
using DXP;

namespace VaultExplorer.Common.Interfaces
{
    public interface IAsyncResultList : IEDM_AsyncResultList
    {
        void Add(IEDM_AsyncResult result);
        bool ContainsResult(IEDM_AsyncResult result);
        IEDM_AsyncResult GetResult(int index);
        void Remove(IEDM_AsyncResult argResult);
    }
}
