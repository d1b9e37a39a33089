/*
 * Resolves a folder GUID to a backslash-separated path of folder HRIDs by walking up the parent
 * chain in the vault, and caches each result per instance so repeated lookups skip the vault
 * calls.
 */
using System.Collections.Generic;
namespace VaultExplorer.Common.Managers
{
    using global::DXP;
    public class FolderSearchManager
    {
        private readonly Dictionary<string, string> folderPathCash;
        private readonly IEDMS_Vault vault;

        public FolderSearchManager(IEDMS_Vault vault)
        {
            this.vault = vault;

            folderPathCash = new Dictionary<string, string>();
        }

        /// <summary>
        /// Get the path of a folder by its GUID.
        /// </summary>
        public string GetFolderPathByGUID(string folderGUID)
        {
            // Cache entries are kept for the instance's lifetime, so a folder that is renamed or
            // moved later still returns its first path.
            if (folderPathCash.ContainsKey(folderGUID))
            {
                return folderPathCash[folderGUID];
            }

            var path = AppendFolderPathRecursive(folderGUID, string.Empty);
            folderPathCash.Add(folderGUID, path);

            return path;
        }

        /// <summary>
        /// Prepends each ancestor's HRID: for folder C under B under A, the calls give C, then B\C,
        /// then A\B\C. A blank GUID, or one the vault cannot resolve, leaves the path as built so
        /// far, so an unknown starting GUID yields an empty string, which is cached too.
        /// </summary>
        private string AppendFolderPathRecursive(string parentGUID, string path)
        {
            if (!string.IsNullOrWhiteSpace(parentGUID))
            {
                var parentFolder = vault.FolderByGUID(parentGUID);
                if (parentFolder != null)
                {
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        path = string.Format("{0}\\{1}", parentFolder.GetHRID(), path);
                    }
                    else
                    {
                        path = parentFolder.GetHRID();
                    }

                    if (!string.IsNullOrWhiteSpace(parentFolder.GetParentFolderGUID()))
                    {
                        path = AppendFolderPathRecursive(parentFolder.GetParentFolderGUID(), path);
                    }
                }
            }
            return path;
        }
    }
}
