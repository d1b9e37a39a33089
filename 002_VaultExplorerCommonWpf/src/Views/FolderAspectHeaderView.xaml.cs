/*
 * Keeps the folder header view model pointing at the view it is bound to. When the DataContext
 * changes, the old view model's ViewContent is reset to default and the new one receives this
 * view, with a change notification raised so its bindings see it.
 */
using System.Windows;
using System.Windows.Controls;
using VaultExplorer.Common.Wpf.ViewModels;

namespace VaultExplorer.Common.Wpf.Views
{
    /// <summary>
    /// Interaction logic for FolderAspectHeaderView.xaml
    /// </summary>
    public partial class FolderAspectHeaderView : UserControl
    {
        public FolderAspectHeaderView()
        {
            this.InitializeComponent();
            DataContextChanged += OnViewModelChanged;
        }

        private void OnViewModelChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is FolderAspectHeaderViewModel oldVm)
            {
                oldVm.ViewContent = default;
            }

            if (e.NewValue is FolderAspectHeaderViewModel vm)
            {
                vm.ViewContent = this;
                vm.RaisePropertyChanged(nameof(vm.ViewContent));
            }
        }
    }
}
