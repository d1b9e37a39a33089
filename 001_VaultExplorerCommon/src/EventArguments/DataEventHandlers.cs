/*
 * Declares three delegates that return nothing and take a callback instead. The handler reports
 * its results through the passed EventHandler, and DataSourceEventHandler also receives a list of
 * column names.
 */
using System;
using System.Collections.Generic;

namespace VaultExplorer.Common.EventArguments
{
    public delegate void ApprovalRequestsListEventHandler(EventHandler<ApprovalRequestsListEventArgs> eventHandlerProcessData);
    public delegate void DataSourceEventHandler(List<string> argColumns, EventHandler<DataSourceEventArgs> eventHandlerProcessData);
    public delegate void LoadDataEventHandler(EventHandler<DataChangedEventArgs> eventHandlerProcessData);
}
