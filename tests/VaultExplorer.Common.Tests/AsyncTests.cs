/*
 * Tests AsyncResultList and the asynchronous vault calls. The list is built through MEF
 * composition and tracks pending calls. WaitUntilDone pumps the UI until those calls finish, and
 * CancelAndClearAll drops them before their callbacks run. The TestHost vault answers each call
 * only after its CallbackDelay, so each test chooses whether a wait succeeds or times out. The
 * file also covers token cancellation of an awaited vault call, and how ConfigureScheduler
 * surfaces a failed task's exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VaultExplorer.Common.Wpf.ViewModels;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Threading;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class AsyncTests
    {
        /// <summary>
        /// A results list whose imports come from the library's parts and the WPF part's UI
        /// service (its pump runs on Mono's WindowsBase dispatcher), as the host composes them.
        /// </summary>
        private static AsyncResultList NewList()
        {
            // The UI service is found by its name in the assembly that holds
            // AbstractAggregatorPluginViewModel, not referenced as a type.
            var ui = typeof(AbstractAggregatorPluginViewModel).Assembly.GetType("VaultExplorer.Common.Wpf.Services.WpfUiService");
            // ComponentCompositionService is left out of the catalog; the already built
            // TestHost.Services value is put in below with ComposeExportedValue instead.
            var parts = typeof(VaultManager).Assembly.GetTypes()
                .Where(t => t.IsDefined(typeof(ExportAttribute), false) && t != typeof(ComponentCompositionService)).Concat(new[] { ui });
            var container = new CompositionContainer(new TypeCatalog(parts));
            container.ComposeExportedValue(TestHost.Services);
            var list = new AsyncResultList();
            container.SatisfyImportsOnce(list);
            return list;
        }

        [Fact]
        public void WaitUntilDonePumpsTheUiUntilTheVaultAnswers()
        {
            var host = new TestHost();
            host.Vault.CallbackDelay = 700;
            var callback = new AsyncCallbackDXP();
            var answers = new List<object>();
            callback.OnRecieveResult += (s, e) => answers.Add(e.Result);
            var list = NewList();

            var call = host.Vault.GetFoldersByGUID(host.Resistors.GUID, false, new TEDMS_VaultFlagSet(), callback, null);
            // The same call is added twice; the count of one asserted below shows the list keeps a
            // given call only once.
            list.Add(call);
            list.Add(call);

            // The vault answers only after its delay, so this passes only if WaitUntilDone keeps
            // waiting; the callback must then fire exactly once.
            Assert.True(list.WaitUntilDone(10));
            Assert.Equal(1, list.GetResultCount());
            Assert.Same(host.Resistors, ((IULB_FoldersResult)Assert.Single(answers)).GetFirstFolder());
        }

        [Fact]
        public void CancelledResultsNeverReachTheirCallbackAndWaitingTimesOut()
        {
            var host = new TestHost();
            host.Vault.CallbackDelay = 2500;
            var callback = new AsyncCallbackDXP();
            var answers = new List<object>();
            callback.OnRecieveResult += (s, e) => answers.Add(e.Result);
            var list = NewList();

            list.Add(host.Vault.GetFoldersByGUID(host.Resistors.GUID, false, new TEDMS_VaultFlagSet(), callback, null));
            // Here the delay outlasts the wait, so WaitUntilDone(1) returns false while the call
            // is still pending.
            Assert.False(list.WaitUntilDone(1));
            var pending = list.GetResult(0);
            list.CancelAndClearAll();
            // Once cancelled, the pending result itself finishes; the short sleep leaves time for
            // any late callback, so the empty answers list shows none arrived.
            Assert.True(pending.WaitUntilDone(5));
            System.Threading.Thread.Sleep(200);

            Assert.Empty(answers);
            Assert.Equal(0, list.GetResultCount());
        }

        [Fact]
        public void CancellingTheTokenCancelsTheAwaitedVaultCall()
        {
            var host = new TestHost();
            host.Vault.CallbackDelay = 1000;
            var cancellation = new CancellationTokenSource();

            var folders = host.Vault.GetAllFoldersAsync(new TEDMS_VaultFlagSet(), null, cancellation.Token);
            cancellation.Cancel();

            // IsCanceled is read straight after Cancel, with no await, so the task must turn
            // Canceled when the token fires, not when the delayed vault answer returns.
            Assert.True(folders.IsCanceled);
        }

        [Fact]
        public async Task AwaitingAFailedTaskOnASchedulerThrowsItsOwnException()
        {
            var failed = Task.FromException<int>(new InvalidOperationException("No answer"));
            // ThrowsAsync needs the exact type, so ConfigureScheduler must rethrow the
            // InvalidOperationException itself rather than an AggregateException around it.
            await Assert.ThrowsAsync<InvalidOperationException>(async () => await failed.ConfigureScheduler(TaskScheduler.Default));
        }
    }
}
