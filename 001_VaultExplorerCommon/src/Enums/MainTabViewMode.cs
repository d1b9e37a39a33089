/*
 * Bit flags for hidden parts: TreeAndDetailsAreHidden is TreeIsHidden|RevisionDetailsIsHidden
 * (1|2=3).
 */
using System;

namespace VaultExplorer.Common.Enums;

[Flags]
public enum MainTabViewMode
{
    AllPartsVisible = 0,
    TreeIsHidden = 1,
    RevisionDetailsIsHidden = 2,
    TreeAndDetailsAreHidden = 3,
    FolderDetailsIsHidden = 4
}
