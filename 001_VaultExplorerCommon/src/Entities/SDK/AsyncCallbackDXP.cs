/*
 * Bridges an asynchronous DXP callback into a .NET event: the caller invokes HandleResult through
 * COM dispatch, and the result is re-raised as OnRecieveResult. If no handler is attached, the
 * result is dropped.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class AsyncCallbackDXP : DXP.IEDM_AsyncCallback
    {
        public event EventHandler<AsyncCallbackEventArgs> OnRecieveResult;
        [DispId(1664)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HandleResult(object argResult)
        {
            OnRecieveResult?.Invoke(this, new AsyncCallbackEventArgs
            {
                Result = argResult
            });
        }
    }

}
