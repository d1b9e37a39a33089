/*
 * Wraps callback-based vault SDK calls as tasks. Each async extension gives ExecuteAsync a lambda
 * that starts the SDK call. ExecuteAsync creates the callback and completes a TaskCompletionSource
 * from its result. When a token is given, ExecuteAsync also ties it to cancelling both the vault
 * request and the task. LoadSearchTemplatesAsync instead runs the blocking template load on the
 * thread pool and packs the outcome into a struct.
 */
using DXP;
using System;
using System.Threading;
using System.Threading.Tasks;
using VaultExplorer.Common.Entities.SDK;

namespace VaultExplorer.Common.Utils
{
    public static class VaultExtensions
    {
        public static Task<IULB_LifeCycleStatesResult> GetAllLifeCycleStatesAsync(this IEDMS_Vault edms_vaultIntf, TEDMS_VaultFlagSet argFlags, IEDM_AsyncContext argContext, CancellationToken cancellationToken = default)
        {
            argFlags.Remove(TEDMS_VaultFlag.EDMSVaultFlag_None);

            // The task completes when the callback fires, or is cancelled with the token, which
            // also asks the vault to stop.
            return ExecuteAsync<IULB_LifeCycleStatesResult>(
                callback => edms_vaultIntf.GetAllLifeCycleStates(argFlags, callback, argContext),
                cancellationToken);
        }

        public static Task<IULB_FoldersResult> GetAllFoldersAsync(this IEDMS_Vault edms_vaultIntf, TEDMS_VaultFlagSet argFlags, IEDM_AsyncContext argContext, CancellationToken cancellationToken = default)
        {
            argFlags.Remove(TEDMS_VaultFlag.EDMSVaultFlag_None);

            return ExecuteAsync<IULB_FoldersResult>(
                callback => edms_vaultIntf.GetAllFolders(argFlags, callback, argContext),
                cancellationToken);
        }

        public static Task<IEDM_AsyncRawSearchResult> RawSearchVaultAsync(this IEDMS_Vault edms_vaultIntf, IEDM_RawSearchOptions argSearchOptions, TEDMS_VaultFlagSet argFlags, IEDM_AsyncContext argContext, CancellationToken cancellationToken = default)
        {
            argFlags.Remove(TEDMS_VaultFlag.EDMSVaultFlag_None);

            return ExecuteAsync<IEDM_AsyncRawSearchResult>(
                callback => edms_vaultIntf.RawSearchVault(argSearchOptions, argFlags, callback, argContext),
                cancellationToken);
        }

        /// <summary>
        /// Success holds the SDK call's return value, and the out error message is written straight
        /// into the struct's field on the thread-pool thread.
        /// </summary>
        public static Task<LoadSearchTemplatesResult> LoadSearchTemplatesAsync(this IEDMS_SearchTemplatesService edms_searchtemplatesserviceIntf, bool argForceRefresh)
        {
            return Task.Run(() =>
            {
                var result = default(LoadSearchTemplatesResult);
                result.Success = edms_searchtemplatesserviceIntf.LoadSearchTemplates(argForceRefresh, out result.ErrorMessage);
                return result;
            });
        }

        /// <summary>
        /// Starts the SDK call at once and returns a task that completes with the callback's
        /// result. An exception thrown by func leaves this method directly and does not fault the
        /// returned task.
        /// </summary>
        private static Task<TResult> ExecuteAsync<TResult>(Func<IEDM_AsyncCallback, IEDM_AsyncResult> func, CancellationToken cancellationToken)
            where TResult : class, IEDM_AsyncResult
        {
            var tcs = new TaskCompletionSource<TResult>();
            var asyncCallback = new AsyncCallbackDXP();
            // A second callback is ignored. A result of the wrong type completes the task with
            // null.
            asyncCallback.OnRecieveResult += (s, e) => tcs.TrySetResult(e.Result as TResult);

            // The handler is attached before the call starts, so a result delivered during the
            // call itself is not lost.
            var asyncResult = func(asyncCallback);
            // A default token equals CancellationToken.None, so nothing is registered when the
            // caller passes no token. An already cancelled token runs the handler right away
            // inside Register.
            if (cancellationToken != CancellationToken.None)
            {
                cancellationToken.Register(() =>
                {
                    // If the callback already completed the task, TrySetCanceled has no effect and
                    // the result stands.
                    asyncResult.CancelCallback();
                    tcs.TrySetCanceled(cancellationToken);
                });
            }

            return tcs.Task;
        }

        /// <summary>
        /// Carries the outcome of a task search: a success flag, the items, an error message and
        /// the search parameters.
        /// </summary>
        public struct GetTasksResult
        {
            public bool Success;
            public IInterfaceList Items;
            public string ErrorMessage;
            public IEDMS_TaskSearchParams SearchParams;
        }

        /// <summary>
        /// Outcome of LoadSearchTemplatesAsync; ErrorMessage is whatever the SDK wrote to its out
        /// parameter.
        /// </summary>
        public struct LoadSearchTemplatesResult
        {
            public bool Success;
            public string ErrorMessage;
        }
    }
}
