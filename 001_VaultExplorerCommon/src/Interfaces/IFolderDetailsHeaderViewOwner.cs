/*
 * Exposes the folder details header view held by the implementing type.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderDetailsHeaderViewOwner
    {
        IFolderDetailsHeaderView HeaderView { get; }
    }
}
