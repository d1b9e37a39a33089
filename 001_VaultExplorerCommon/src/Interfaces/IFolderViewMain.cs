/*
 * Pairs the folder details view with a revision details pane that can be shown, hidden or toggled.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderViewMain
    {
        IFolderDetailsView FolderDetailsView { get; }
        IRevisionDetailsView RevisionDetailsView { get; }
        void ShowHideRevisionDetails();
        void ShowRevisionDetails();
        void HideRevisionDetails();

    }
}
