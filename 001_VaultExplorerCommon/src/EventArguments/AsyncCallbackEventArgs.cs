/*
 * Carries an untyped asynchronous operation result to handlers.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class AsyncCallbackEventArgs : EventArgs
    {
        public Object Result { get; set; }
    }
}
