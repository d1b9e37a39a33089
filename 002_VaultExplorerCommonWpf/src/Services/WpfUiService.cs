/*
 * Implements UI helpers for WPF hosts: it pumps pending dispatcher work, shows the
 * downloaded-documents dialog, and turns the mouse position over a visual into screen coordinates.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Wpf.ViewModels;
using VaultExplorer.Common.Wpf.Views;

namespace VaultExplorer.Common.Wpf.Services
{
    [Export(typeof(IUiService))]
    internal class WpfUiService : IUiService
    {
        [Import]
        private IComponentCompositionService compositionService;

        public void DoApplicationEvents()
        {
            Dispatcher.CurrentDispatcher.DoEvents();
        }

        public void ShowDocumentsDownloadedDialog(string documentsVersionFolder, bool notAll)
        {
            var viewModel = new DownloadItemsInfoWpfDialogViewModel(documentsVersionFolder, notAll);
            // The view model is created with new, so the container fills its imports here, before
            // the dialog uses it.
            compositionService.SatisfyImportsOnce(viewModel);
            // ShowDialog is modal and returns only after the dialog closes.
            new DownloadItemsInfoDialog(viewModel).ShowDialog();
        }

        public Point GetScreenPosition(object obj)
        {
            Point position = default;
            if (obj is Visual visual)
            {
                // The mouse position is taken relative to the visual and then mapped to screen
                // pixels. A non-visual argument returns (0,0).
                position = visual.PointToScreen(Mouse.GetPosition(visual as IInputElement));
            }
            return position;
        }
    }
}
