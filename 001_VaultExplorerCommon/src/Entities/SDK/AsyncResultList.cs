/*
 * Holds the DXP asynchronous results that are pending and exposes them both as IAsyncResultList
 * and through the object-typed IEDM_AsyncResultList members. Those object-typed members cast with
 * "as" and forward to the typed ones, so objects of any other type behave like null. WaitUntilDone
 * polls every held result while keeping the UI responsive. CancelAndClearAll cancels and then
 * empties the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using DXP;

using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK
{
    public sealed class AsyncResultList : IAsyncResultList, IEDM_AsyncResultList
    {
        /// <summary>
        /// Holds each result at most once, because Add refuses duplicates. Insertion order is kept,
        /// and that order is what GetResult indexes.
        /// </summary>
        private readonly List<IEDM_AsyncResult> asyncResults = new List<IEDM_AsyncResult>();
        [Import]
        private IUserInteractionService userInteractionService;
        /// <summary>
        /// If MEF composition did not fill the [Import] field, the first access resolves the
        /// service from the shared composition container and caches it in the field.
        /// </summary>
        private IUserInteractionService UserInteractionService => userInteractionService ?? (userInteractionService = ComponentCompositionService.Instance.TryResolve<IUserInteractionService>());
        [Import]
        private IUiService uiService;
        private IUiService UiService => uiService ?? (uiService = ComponentCompositionService.Instance.TryResolve<IUiService>());

        public void Add(IEDM_AsyncResult result)
        {
            // A null result is logged in debug output and otherwise ignored. A result that is
            // already present is skipped, so adding it twice leaves one entry.
            Logger.DebugIf(result == null, "Async results list cannot add null object!");
            if (result != null && !asyncResults.Contains(result))
            {
                asyncResults.Add(result);
            }
        }

        public void CancelAllCallbacks()
        {
            foreach (var res in asyncResults)
                res.CancelCallback();
        }

        /// <summary>
        /// Cancels first so that every result still in the list gets its CancelCallback call before
        /// the references are dropped.
        /// </summary>
        public void CancelAndClearAll()
        {
            CancelAllCallbacks();
            asyncResults.Clear();
        }

        public bool ContainsResult(IEDM_AsyncResult result) => result != null && asyncResults.Contains(result);

        public int GetResultCount() => asyncResults.Count;

        public IEDM_AsyncResult GetResult(int index)
        {
            // An index that is out of range yields null instead of throwing. For example, with 3
            // results, both -1 and 3 give null.
            if (index < 0 || index >= asyncResults.Count)
                return null;
            return asyncResults[index];
        }

        public void Remove(IEDM_AsyncResult argResult)
        {
            // The removal itself happens inside this condition: the || short-circuit runs Remove
            // only for a non-null argument, and a false return (not found) triggers the debug
            // message. Taking the Remove call out of the logging expression would stop removal.
            Logger.DebugIf(
                argResult == null || !asyncResults.Remove(argResult),
                $"Async results cannot remove {argResult} object. Current list size: {asyncResults.Count}");
        }

        #region IEDM_AsyncResultList

        void IEDM_AsyncResultList.Add(object result)
        {
            Add(result as IEDM_AsyncResult);
        }

        bool IEDM_AsyncResultList.ContainsResult(object result) => ContainsResult(result as IEDM_AsyncResult);

        object IEDM_AsyncResultList.Internal_GetResult(int index)
        {
            return GetResult(index);
        }

        void IEDM_AsyncResultList.Remove(object result)
        {
            Remove(result as IEDM_AsyncResult);
        }

        /// <summary>
        /// Returns true once every result reports IsDone. An empty list passes at once, because All
        /// is true for no elements. A seconds value of 0 or less disables the timeout. Otherwise
        /// the loop returns false on the first check after more than that many seconds have
        /// elapsed; with 2, that is about the fifth poll, at roughly 2.0 s or later. The using
        /// block disposes the wait block on both exits.
        /// </summary>
        public bool WaitUntilDone(int seconds)
        {
            bool done = false;
            var sw = Stopwatch.StartNew();
            bool success = false;
            using (UserInteractionService.DeclareWaitBlock())
            {
                while (!done)
                {
                    if (seconds > 0 && sw.Elapsed.TotalSeconds > seconds)
                        return false;
                    done = asyncResults.All(a => a.IsDone());
                    if (done)
                        break;
                    // Pumps pending UI messages between polls so the application does not freeze
                    // while it waits 500 ms at a time.
                    UiService.DoApplicationEvents();
                    Thread.Sleep(500);
                }
                success = true;
            }
            return success;
        }

        #endregion
    }

}
