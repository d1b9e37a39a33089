using System.Windows.Controls;

namespace VaultExplorer.Common.Wpf.Views
{
    /// <summary>
    /// Interaction logic for FolderDetailsView.xaml
    /// </summary>
    public partial class FolderDetailsView : UserControl
    {
        /// <summary>
        /// Has no code-behind logic; everything comes from the XAML.
        /// </summary>
        public FolderDetailsView()
        {
            InitializeComponent();
        }
    }
}
