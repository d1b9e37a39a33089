/*
 * Combinable bit flags, each a distinct power of two, selecting accepted key kinds.
 */
using System;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    [Flags]
    public enum AcceptShortCutKeys
    {
        CharacterKeys = 1,
        NumericKeys = 2,
        ExternalKey = 4
    }
}
