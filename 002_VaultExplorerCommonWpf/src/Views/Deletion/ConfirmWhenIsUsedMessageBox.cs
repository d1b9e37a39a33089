/*
 * Confirmation dialog whose message and description are dependency properties. The constructor
 * makes the dialog its own data context, and the OK handler reports acceptance to the caller
 * through DialogResult.
 */
using System.Windows;
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.Views.Deletion
{
    public partial class ConfirmWhenIsUsedMessageBox
    {
        #region Public dependency properties

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(nameof(Message), typeof (string), typeof (ConfirmWhenIsUsedMessageBox));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof (string), typeof (ConfirmWhenIsUsedMessageBox));

        #endregion

        #region Properties

        public string Message { get { return (string)GetValue(MessageProperty); } set { SetValue(MessageProperty, value); } }

        public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }

        #endregion

        public ConfirmWhenIsUsedMessageBox()
        {
            InitializeComponent();
            // Pointing DataContext at this instance lets bindings in the markup read Message and
            // Description straight from the dialog.
            DataContext = this;
        }

        #region Private methods

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what makes ShowDialog return true to the caller.
            DialogResult = true;

            Close();
        }

        #endregion

    }
}
