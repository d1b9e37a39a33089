/*
 * Code-behind for a project soft-delete confirmation dialog whose OK button reports acceptance.
 */
using System.Windows;

namespace VaultExplorer.Common.Wpf.Views.Deletion
{
    /// <summary>
    /// Interaction logic for ProjectSoftDeleteConfirmation.xaml
    /// </summary>
    public partial class ProjectSoftDeleteConfirmation 
    {
        public ProjectSoftDeleteConfirmation()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A true DialogResult is what ShowDialog hands back to the caller.
            DialogResult = true;
            Close();
        }
    }
}
