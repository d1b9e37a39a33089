/*
 * Dialog that themes itself, binds the given view model and closes with a true result when OK or
 * Explore is clicked.
 */
using System.Windows;

using VaultExplorer.Common.Wpf.Utils;

using Window = Altium.Controls.Wpf.Window;

namespace VaultExplorer.Common.Wpf.Views
{
    public partial class DownloadItemsInfoDialog
    {
        public DownloadItemsInfoDialog(object viewModel)
        {
            this.ApplyDialogsTheme();
            InitializeComponent();

            DataContext = viewModel;

            OkButton.Click += (s, e) => DialogResult = true;
            // Both buttons yield true, so callers cannot tell them apart from DialogResult alone.
            ExploreButton.Click += (s, e) => DialogResult = true;
        }
    }
}
