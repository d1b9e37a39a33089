/*
 * A text-prompt dialog that binds to itself: PromptText supplies the question, EditingText holds
 * the typed answer, and each real change to EditingText recomputes IsOkEnabled so OK is enabled
 * only for non-blank input. Cancel clears EditingText before setting DialogResult to false, so
 * callers read an empty string after cancelling.
 */
namespace VaultExplorer.Common.Wpf.Views
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Altium.Controls.Wpf;

    /// <summary>
    /// Interaction logic for InputTextDialog.xaml
    /// </summary>
    public partial class InputTextDialog : Altium.Controls.Wpf.Window, INotifyPropertyChanged
    {
        private string promptText = "Please enter text:";
        private bool isOkEnabled;
        private string editingText;

        /// <summary>
        /// Starts with an empty handler so Set can raise the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
            = (a, b) => { };

        public InputTextDialog()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this instance.
            DataContext = this;
            InitializeComponent();
        }

        public bool IsOkEnabled
        {
            get => isOkEnabled;
            set => Set(ref isOkEnabled, value);
        }

        public string PromptText
        {
            get => promptText;
            set => Set(ref promptText, value);
        }

        public string EditingText
        {
            get => editingText;
            set
            {
                // An unchanged value skips the recomputation; whitespace-only text such as "  "
                // leaves OK disabled.
                if (Set(ref editingText, value))
                {
                    IsOkEnabled = !string.IsNullOrWhiteSpace(value);
                }
            }
        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            EditingText = string.Empty;
            DialogResult = false;
        }

        /// <summary>
        /// Assigns and raises PropertyChanged with the calling property's name only when the value
        /// differs under the default comparer, returning whether it changed.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                return true;
            }

            return false;
        }
    }
}
