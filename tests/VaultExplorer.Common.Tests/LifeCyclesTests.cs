/*
 * Checks that the life-cycle provider fetches a vault's states on demand and hands callers waiting
 * at the same time one shared list. It keeps that list for later calls that pass false, while a
 * call passing true fetches again. It matches a vault GUID given in another case, and does not
 * keep an empty or failed answer, so the next call fetches again. Each test builds its own host
 * and awaits every call through Within, so a hang fails the test instead of blocking the run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Interfaces.Services;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>The vaults' life-cycle states, fetched once per vault and kept.</summary>
    public class LifeCyclesTests
    {
        private static ILifeCyclesProviderService LifeCycles => TestHost.Services.TryResolve<ILifeCyclesProviderService>();

        /// <summary>
        /// Races the task against a 5000 ms delay. If the delay wins, a TimeoutException fails the
        /// test. Otherwise the task has already completed, so reading Result cannot block, though a
        /// faulted task rethrows its error wrapped in an AggregateException.
        /// </summary>
        private static async Task<T> Within<T>(Task<T> task) =>
            await Task.WhenAny(task, Task.Delay(5000)) == task ? task.Result : throw new TimeoutException("No answer");

        /// <summary>A state the vault sends whose GUID cannot be read.</summary>
        private sealed class UnreadableState : LifeCycleState, IULB_LifeCycleState
        {
            /// <summary>
            /// Throwing from GetGUID makes any fetch that reads this state fail as a whole, which
            /// the last test uses to check that a failed fetch is not kept.
            /// </summary>
            string IEDM_Record.GetGUID() => throw new InvalidOperationException("Unreadable");
        }

        [Fact]
        public async Task CallersWaitingOnAVaultGetTheOneResultWhichIsKept()
        {
            var host = new TestHost();
            // Holds the host's answer back so the second request is made while the first is still
            // waiting, which is what lets the two callers share one fetch.
            host.Vault.CallbackDelay = 100;
            var first = LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, true);
            var second = LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, false);

            var states = await Within(first);
            Assert.Equal(new[] { "Planned", "Released" }, states.Select(s => s.GetHRID()));
            // Same instance, not just equal contents: the request passing false, made during the
            // fetch, got that fetch's list.
            Assert.Same(states, await Within(second));

            // Emptying the host's states shows which calls reach the host: the call passing false
            // still returns the two kept states, while the one passing true fetches again and sees
            // none.
            host.LifeCycle.States.Clear();
            Assert.Equal(2, (await Within(LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, false))).Count());
            Assert.Empty(await Within(LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, true)));
        }

        [Fact]
        public async Task AVaultNamedInOtherCaseIsAnsweredToo()
        {
            var host = new TestHost();
            var states = await Within(LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID.ToLowerInvariant(), true));
            Assert.Equal(2, states.Count());
        }

        [Fact]
        public async Task AVaultUnknownAtFirstIsFetchedOnceItIsThere()
        {
            var host = new TestHost();
            var guid = Guid.NewGuid().ToString().ToUpperInvariant();
            // An unknown vault answers with an empty list rather than an error, and that answer is
            // not kept, so once the vault exists even a call passing false fetches its one state.
            Assert.Empty(await Within(LifeCycles.GetAllLifeCyclesAsync(guid, true)));

            host.Host.AddVault("Late", guid).AddLifeCycleDefinition("Simple").AddState("New");
            Assert.Equal(new[] { "New" }, (await Within(LifeCycles.GetAllLifeCyclesAsync(guid, false))).Select(s => s.GetHRID()));
        }

        [Fact]
        public async Task EachVaultGetsItsOwnStatesAndAFailedFetchIsTriedAgain()
        {
            var host = new TestHost();
            var other = host.Host.AddVault("Other");
            other.AddLifeCycleDefinition("Simple").AddState("New");
            // The first vault's list is fetched and kept first, so the next assertion shows that
            // it does not answer for the other vault.
            await Within(LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, true));
            Assert.Equal(new[] { "New" }, (await Within(LifeCycles.GetAllLifeCyclesAsync(other.GUID, false))).Select(s => s.GetHRID()));

            var unreadable = new UnreadableState();
            host.LifeCycle.States.Add(unreadable);
            // The unreadable state makes the forced fetch throw. Once it is removed, the next call
            // returns both states, so the failure left nothing behind in the cache.
            await Assert.ThrowsAsync<InvalidOperationException>(() => LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, true));
            host.LifeCycle.States.Remove(unreadable);
            Assert.Equal(2, (await Within(LifeCycles.GetAllLifeCyclesAsync(host.Vault.GUID, true))).Count());
        }
    }
}
