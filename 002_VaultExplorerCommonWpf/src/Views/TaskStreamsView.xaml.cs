namespace VaultExplorer.Common.Wpf.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TaskStreamsView.xaml
    /// </summary>
    public partial class TaskStreamsView : UserControl
    {
        public TaskStreamsView()
        {
            // This view has no code-behind logic beyond loading its XAML.
            InitializeComponent();
        }
    }
}
