/*
 * Numbers the virtual folder kinds 0 to 5; only SharedWithMe carries a Description string.
 */
using System.ComponentModel;

namespace VaultExplorer.Common.Enums;

public enum VirtualFolders
{
    LibraryHealth = 0,
    PartRequest = 1,
    ApprovalRequest = 2,
    AdvancedSearch = 3,

    [Description("ABD8DBAB-2E14-4439-8CBB-43548F1CFB43")]
    SharedWithMe = 4,

    Other = 5
}
