/*
 * Folder-deletion confirmation that warns about contained projects. It picks singular or plural
 * header and body text from a flag passed to the constructor and applies it once the markup has
 * initialized. OK reports acceptance through DialogResult.
 */
using System.Windows;

namespace VaultExplorer.Common.Wpf.Views.Deletion
{
    /// <summary>
    /// Interaction logic for ProjectSoftDeleteConfirmationForFolder.xaml
    /// </summary>
    public partial class ProjectSoftDeleteConfirmationForFolder
    {
        private readonly bool moreThanOneFolder;

        public ProjectSoftDeleteConfirmationForFolder(bool moreThanOneFolder)
        {
            // The flag is stored before InitializeComponent because loading the markup raises
            // OnInitialized, which reads it; assigned afterwards, it would still be false there.
            this.moreThanOneFolder = moreThanOneFolder;
            InitializeComponent();
        }

        protected override void OnInitialized(System.EventArgs eventArgs)
        {
            // Calling the base first keeps the Initialized event raised before the texts are
            // replaced.
            base.OnInitialized(eventArgs);

            // For example, true gives the header "These folders contain projects", and false gives
            // the singular wording.
            if (moreThanOneFolder)
            {
                MessageHeader.Text = "These folders contain projects";
                MessageText.Text = "The folders you are about to delete contain projects. Please be aware that all project-related content (releases, packages, etc) will also be removed.";
            }
            else
            {
                MessageHeader.Text = "This folder contains projects";
                MessageText.Text = "The folder you are about to delete contains projects. Please be aware that all project-related content (releases, packages, etc) will also be removed.";
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
