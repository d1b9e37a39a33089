/*
 * Kinds of vault refresh action; None is zero, the default value.
 */
namespace VaultExplorer.Common.Enums;

public enum RefreshVaultActionKind
{
    None = 0,
    EnterpriseServerDisconnected = 1,
    ServersListChanged = 2
}
