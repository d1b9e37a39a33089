/*
 * Tells adding apart from editing folder properties; the default value zero names neither.
 */
namespace VaultExplorer.Common.Enums;

public enum FolderPropertyMode
{
    Add = 1,
    Edit = 2,
}
