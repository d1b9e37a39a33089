/*
 * Code-behind for a dialog confirming soft deletion of a project that holds releases and packages;
 * OK reports acceptance.
 */
using System.Windows;

namespace VaultExplorer.Common.Wpf.Views.Deletion
{
    /// <summary>
    /// Interaction logic for ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmation.xaml
    /// </summary>
    public partial class ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmation
    {
        public ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmation()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns this true value to whoever opened the dialog.
            DialogResult = true;
            Close();
        }
    }
}
