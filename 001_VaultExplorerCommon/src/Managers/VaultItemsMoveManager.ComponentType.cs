using System.Collections.Generic;
using System.Linq;
using DXP;

namespace VaultExplorer.Common.Managers
{
    public static partial class VaultItemsMoveManager
    {
        /// <summary>
        /// Gives the components that did arrive in the target folder that folder's component type,
        /// without asking. Nothing is done for the vault root or when no component moved; a
        /// failure is logged, since the move itself stands.
        /// </summary>
        private static void AssignComponentTypeForMovedComponents(IEDMS_Vault vault, string targetFolderGUID, ISet<string> componentGuids, IEDM_RecordResultList result)
        {
            var movedComponentGuids = Enumerable.Range(0, result.GetRecordsCount())
                .Select(i => result.GetRecord(i))
                .Where(r => r.GetSuccess() && componentGuids.Contains(r.GetGUID()))
                .Select(r => r.GetGUID())
                .ToList();
            if (string.IsNullOrEmpty(targetFolderGUID) || movedComponentGuids.Count == 0)
            {
                return;
            }

            var targetFolder = vault.FolderByGUID(targetFolderGUID);
            string errorMessage = null;
            if (targetFolder is null || !new FolderComponentTypeManager(vault, targetFolder).ApplyComponentTypeFromFolderTemplateForComponents(movedComponentGuids, ref errorMessage))
            {
                Logger.Debug("AssignComponentTypeForMovedComponents: " + (errorMessage ?? "target folder " + targetFolderGUID + " not found"));
            }
        }
    }
}
