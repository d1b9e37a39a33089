using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Services
{
    /// <summary>
    /// The service for provide information about life cycles for vaults.
    /// </summary>
    [Export(typeof(ILifeCyclesProviderService))]
    [PartCreationPolicy(CreationPolicy.Any)]
    internal class LifeCyclesProviderService : ILifeCyclesProviderService
    {
        private const bool DeepDiagnosticsEnabled = false;// Avoid lengthy log, switch it on only for some tests

        /// <summary>
        /// Returns the vault's cached states once it has been fetched. Concurrent callers for the
        /// same vault share one pending fetch. forceRefresh clears the cache for all vaults, not
        /// just this one.
        /// </summary>
        public async Task<IEnumerable<IULB_LifeCycleState>> GetAllLifeCyclesAsync(string vaultId, bool forceRefresh)
        {
            ContractsHelper.RequiresNonEmptyArgument(vaultId, nameof(vaultId));

            IEnumerable<IULB_LifeCycleState> lifeCycleStates;
            // An empty cached list counts as a miss, so a vault that returned no states is fetched
            // again on every call.
            if (TryGetCachedLifeCycleStates(vaultId, forceRefresh, out lifeCycleStates) && lifeCycleStates.Any())
            {
                Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Return cached states for vault: {vaultId}!");
                return await Task.FromResult(lifeCycleStates);
            }

            // GetOrAdd can run its factory on several racing threads while only one value is
            // stored. This flag can therefore be true on a thread whose TCS lost the race, which
            // would then start a second fetch.
            bool createdNewTcs = false;

            var tcs = taskCompletionSources.GetOrAdd(vaultId, _ =>
            {
                createdNewTcs = true;
                return new TaskCompletionSource<IEnumerable<IULB_LifeCycleState>>();
            });

            // Another caller already started the fetch, so this one waits on the same task.
            if (!createdNewTcs)
            {
                Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Return already started task for vault: {vaultId}!");
                return await tcs.Task;
            }

            IEDMS_Vault vault = VaultManager.Instance.GetAllVaults(true).FirstOrDefault(vid => string.Equals(vid.GetVaultGUID(), vaultId, StringComparison.OrdinalIgnoreCase));

            if (vault != null)
            {
                var vaultCallback = new AsyncCallbackDXP();
                vaultCallback.OnRecieveResult += (sender, e) => OnRecieveLifeCycleStates(vaultId, e);
                // The result arrives through OnRecieveLifeCycleStates, which completes the TCS
                // stored under this vaultId.
                vault.GetAllLifeCycleStates(new TEDMS_VaultFlagSet(), vaultCallback);

                Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Return just started task for vault: {vaultId}!");
                return await tcs.Task;
            }

            // If no vault matches the GUID, the pending entry is removed and completed with an
            // empty result, so a later call looks for the vault again.
            Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Return finished empty task for invalid vault: {vaultId}!");
            taskCompletionSources.TryRemove(vaultId, out _);
            tcs.SetResult(Enumerable.Empty<IULB_LifeCycleState>());

            return await tcs.Task;
        }

        private readonly object cacheSyncRoot = new object();
        private readonly Dictionary<string, IULB_LifeCycleState[]> lastFetchedLifeCycles =
            new Dictionary<string, IULB_LifeCycleState[]>(StringComparer.OrdinalIgnoreCase);

        // Keyed without regard to case, so callers naming the vault in any case share one fetch.
        private readonly ConcurrentDictionary<string, TaskCompletionSource<IEnumerable<IULB_LifeCycleState>>>
            taskCompletionSources = new ConcurrentDictionary<string, TaskCompletionSource<IEnumerable<IULB_LifeCycleState>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Stores all the life cycles for a vault to return to clients.
        /// </summary>
        private void OnRecieveLifeCycleStates(string vaultId, AsyncCallbackEventArgs e)
        {
            TaskCompletionSource<IEnumerable<IULB_LifeCycleState>> tcs = null;
            try
            {
                IULB_LifeCycleStatesResult lifeCycleResult = (IULB_LifeCycleStatesResult)e.Result;

                IInterfaceList lifeCycleList = lifeCycleResult.GetLifeCycleStates();
                IEnumerable<IULB_LifeCycleState> currentLifeCycleStates = null;
                lock (cacheSyncRoot)
                {
                    // Each vault's states are kept apart, de-duplicated by state GUID without
                    // regard to case.
                    var vaultLifeCycles = new List<IULB_LifeCycleState>();
                    int lifeCyclesCount = lifeCycleList.GetCount();
                    for (int i = 0; i < lifeCyclesCount; ++i)
                    {
                        if (lifeCycleList.Get(i) is IULB_LifeCycleState lifeCycle)
                        {
                            string lifeCycleId = lifeCycle.GetGUID();
                            if (!vaultLifeCycles.Any(lc => string.Equals(lc.GetGUID(), lifeCycleId, StringComparison.OrdinalIgnoreCase)))
                            {
                                vaultLifeCycles.Add(lifeCycle);
                            }
                        }
                    }
                    // The snapshot is stored, so callers never enumerate the live list.
                    currentLifeCycleStates = lastFetchedLifeCycles[vaultId] = vaultLifeCycles.ToArray();
                }

                // The entry is removed before it is completed, so any later call starts a fresh
                // fetch instead of reusing a finished task.
                taskCompletionSources.TryRemove(vaultId, out tcs);

                Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Prepared task result for vault: {vaultId}!");
                if (!tcs.TrySetResult(currentLifeCycleStates))
                {
                    Logger.DebugIf(DeepDiagnosticsEnabled, $"[{Environment.CurrentManagedThreadId}] AllLifeCycles: Looks like task already disposed!");
                }
            }
            catch (Exception ex)
            {
                // The vault's entry is removed and failed, so waiting callers get the error and a
                // later call fetches again.
                Logger.Debug(ex);
                taskCompletionSources.TryRemove(vaultId, out tcs);
                tcs?.TrySetException(ex);
            }
        }

        private bool TryGetCachedLifeCycleStates(string vaultId, bool forceRefresh, out IEnumerable<IULB_LifeCycleState> lifeCycleStates)
        {
            bool contains = false;
            lifeCycleStates = Enumerable.Empty<IULB_LifeCycleState>();
            lock (cacheSyncRoot)
            {
                if (forceRefresh)
                {
                    lastFetchedLifeCycles.Clear();
                    lifeCycleStates = Enumerable.Empty<IULB_LifeCycleState>();
                }
                else
                {
                    contains = lastFetchedLifeCycles.TryGetValue(vaultId, out var vaultLifeCycles);
                    lifeCycleStates = contains ? vaultLifeCycles : Enumerable.Empty<IULB_LifeCycleState>();
                }
            }

            return contains;
        }
    }
}
