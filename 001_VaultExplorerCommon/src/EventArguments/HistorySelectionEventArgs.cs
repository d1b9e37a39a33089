/*
 * Carries a command string and a vault identifier from history selection.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class HistorySelectionEventArgs : EventArgs
    {
        public string DxpCommand { get; set; }

        public string VaultId { get; set; }
    }
}
