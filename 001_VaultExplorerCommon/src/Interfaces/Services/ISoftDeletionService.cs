using System.Collections.Generic;
using System.Threading.Tasks;
using DXP;

namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// Moves items, folders and projects to the vault's trash, after the user confirms.
    /// </summary>
    public interface ISoftDeletionService
    {
        Task<SoftDeletionResult> DeleteItems(IEDMS_Vault vault, List<IULB_Item> items, List<IULB_ItemRevision> revisions);

        ProjectSoftDeletionResult DeleteProjects(IEDMS_Vault vault, List<IULB_Folder> projectsFolders);

        SoftDeletionResult DeleteFolders(IEDMS_Vault vault, List<IULB_Folder> folders, IEnumerable<IULB_Folder> descendants);
    }
}
