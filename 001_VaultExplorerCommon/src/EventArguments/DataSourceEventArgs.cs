/*
 * Carries a wide-string list to handlers as a data source.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class DataSourceEventArgs : EventArgs
    {
        public IEDMS_WideStringsList DataSource { get; set; }  
    }
}
