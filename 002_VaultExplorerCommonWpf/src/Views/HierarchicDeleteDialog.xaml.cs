/*
 * Deletion dialog built around a given view model: the view model receives this window as
 * ViewContent and becomes the DataContext before InitializeComponent loads the XAML.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using VaultExplorer.Common.Wpf.ViewModels;

namespace VaultExplorer.Common.Wpf.Views
{
    /// <summary>
    /// Interaction logic for HierarchicDeleteDialog.xaml
    /// </summary>
    public partial class HierarchicDeleteDialog : Altium.Controls.Wpf.Window
    {
        public HierarchicDeleteDialog(HierarchicDeleteViewModel viewModel)
        {
            viewModel.ViewContent = this;
            ViewModel = viewModel;
            DataContext = ViewModel;

            InitializeComponent();
        }

        public HierarchicDeleteViewModel ViewModel { get; }
    }
}
