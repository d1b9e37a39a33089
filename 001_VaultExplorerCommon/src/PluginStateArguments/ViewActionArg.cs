/*
 * Carries a ViewAction value in a settable argument object.
 */
using System;

namespace VaultExplorer.Common.PluginStateArguments
{
    public class ViewActionArg
    {
        public ViewAction Action { get; set; }
    }
}
