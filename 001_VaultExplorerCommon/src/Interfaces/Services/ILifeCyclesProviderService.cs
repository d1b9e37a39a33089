using System.Collections.Generic;
using System.Threading.Tasks;
using DXP;

namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// The life-cycle states of a vault, cached per vault.
    /// </summary>
    public interface ILifeCyclesProviderService
    {
        Task<IEnumerable<IULB_LifeCycleState>> GetAllLifeCyclesAsync(string vaultId, bool forceRefresh);
    }
}
