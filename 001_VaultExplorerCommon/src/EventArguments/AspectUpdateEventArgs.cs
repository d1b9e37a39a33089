/*
 * Identifies which aspect, by name, and which of its properties changed.
 */
using System;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.EventArguments
{
    public class AspectUpdateEventArgs : EventArgs
    {
        public string AspectName { get; set; }

        public AspectProperty Property { get; set; }

    }
}
