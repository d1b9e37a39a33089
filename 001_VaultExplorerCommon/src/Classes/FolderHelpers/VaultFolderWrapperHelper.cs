/*
 * Extension methods compare a GUID string with a folder's own GUID or its parent GUID, ignoring
 * case, and return false when the folder is null.
 */
namespace VaultExplorer.Common.Classes.FolderHelpers
{
    public static class VaultFolderWrapperHelper
    {
        public static bool GuidSameAsIn(this string guid, VaultFolderWrapper folder) => folder != null && string.Equals(folder.Guid, guid, System.StringComparison.OrdinalIgnoreCase);

        public static bool ParentGuidSameAsIn(this string guid, VaultFolderWrapper folder) => folder != null && string.Equals(folder.ParentGuid, guid, System.StringComparison.OrdinalIgnoreCase);


    }
}
