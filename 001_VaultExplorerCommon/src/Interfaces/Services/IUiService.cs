namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// UI toolkit services: pumping pending UI work, the downloaded-documents dialog and screen
    /// positions.
    /// </summary>
    public interface IUiService
    {
        void DoApplicationEvents();

        void ShowDocumentsDownloadedDialog(string documentsVersionFolder, bool notAll);

        System.Windows.Point GetScreenPosition(object obj);
    }
}
