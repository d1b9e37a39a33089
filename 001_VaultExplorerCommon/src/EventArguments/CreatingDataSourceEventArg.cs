/*
 * Carries the column dictionary used while building a data source.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class CreatingDataSourceEventArg : EventArgs
    {
        public IEDMS_DictionaryWideString Columns { get; set; }
    }
}
