/*
 * Carries an untyped notification for delivery to subscribers.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class TransmitToSubscribersEventArg : EventArgs
    {
        public object Notification { get; set; }
    }
}
