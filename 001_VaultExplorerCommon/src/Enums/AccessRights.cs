/*
 * Bit flags that combine, so Read|Update is 3; None is zero.
 */
using System;

namespace VaultExplorer.Common.Enums;

[Flags]
public enum AccessRights
{
    None = 0,
    Read = 1,
    Update = 2,
    Create = 4,
    Delete = 8
}
