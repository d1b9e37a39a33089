/*
 * Carries a context menu command name, its argument and a name.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class ContextMenuEventArg : EventArgs
    {
        public string CommandName { get; set; }
        public object Argument { get; set; }
        public string Name { get; set; }
    }
}
