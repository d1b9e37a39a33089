/*
 * A waiting window driven by PleaseWaitViewModel: once loaded it runs the model's LoadedCommand,
 * and it closes itself when the model reports a change to ReadyToClose. Every close, including
 * that one, runs CancelCommand with the argument "Closing".
 */
namespace VaultExplorer.Common.Wpf.Views
{
    using System.ComponentModel;
    using Altium.Controls.Wpf;
    using ViewModels;
    using Utils;

    /// <summary>
    /// Interaction logic for PleaseWaitView.xaml
    /// </summary>
    public partial class PleaseWaitView : Window
    {
        public PleaseWaitView(PleaseWaitViewModel viewModel)
        {
            this.ApplyDialogsTheme();
            this.DataContext = viewModel;
            InitializeComponent();

            // Closes on any change notification for ReadyToClose, whatever its new value.
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(PleaseWaitViewModel.ReadyToClose))
                {
                    Close();
                }
            };
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) =>
            ((PleaseWaitViewModel)DataContext).LoadedCommand.Execute(null);

        private void OnClosing(object sender, CancelEventArgs e) =>
            ((PleaseWaitViewModel)DataContext).CancelCommand.Execute("Closing");
    }
}
