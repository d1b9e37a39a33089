using System.Windows;
using System.Windows.Controls;
using VaultExplorer.Common.Wpf.ViewModels;

namespace VaultExplorer.Common.Wpf.Views
{
    /// <summary>
    /// Interaction logic for FolderDetailsView.xaml
    /// </summary>
    public partial class FolderDetailsView : UserControl
    {
        /// <summary>
        /// The only code-behind logic runs the view model's LoadedCommand when the view is loaded;
        /// everything else comes from the XAML.
        /// </summary>
        public FolderDetailsView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) =>
            (DataContext as FolderDetailsViewModel)?.LoadedCommand.Execute(null);
    }
}
