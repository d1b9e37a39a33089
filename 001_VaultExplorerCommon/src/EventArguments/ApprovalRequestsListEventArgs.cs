/*
 * Carries a list of wrapped approval requests to event handlers.
 */
using System;
using System.Collections.Generic;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.EventArguments
{
    public class ApprovalRequestsListEventArgs : EventArgs
    {
        public List<TaskLifeCycleRequestsWrapper> ApprovalRequestsWrappersList { get; set; }
    }
}
