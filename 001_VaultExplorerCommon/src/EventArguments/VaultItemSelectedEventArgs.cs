/*
 * Reports a vault item selection with its id, the newly selected vault, the previously selected
 * vault and an extra argument.
 */
using DXP;
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class VaultItemSelectedEventArgs : EventArgs
    {
        public string ID { get; set; }

        public IEDMS_Vault Vault { get; set; }

        public IEDMS_Vault OldVault { get; set; }

        public object Argument { get; set; }
    }
}
