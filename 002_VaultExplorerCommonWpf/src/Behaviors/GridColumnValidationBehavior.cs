/*
 * Hands a grid column's cell validation to a bound command. The DevExpress validation event args
 * are passed as the parameter, so the command can inspect the value and set the result.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    /// <summary>
    /// Adds the ability to use custom data validation logic in a column.
    /// </summary>
    public sealed class GridColumnValidationBehavior
        : Behavior<GridColumn>
    {
        public static readonly DependencyProperty ValidateCommandProperty = DependencyProperty.Register(nameof(ValidateCommand), typeof(ICommand), typeof(GridColumnValidationBehavior));

        public ICommand ValidateCommand
        {
            get => (ICommand)GetValue(ValidateCommandProperty);
            set => SetValue(ValidateCommandProperty, value);
        }

        protected sealed override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Validate += OnColumnDataValidate;
        }

        protected sealed override void OnDetaching()
        {
            AssociatedObject.Validate -= OnColumnDataValidate;
            base.OnDetaching();
        }

        private void OnColumnDataValidate(object sender, GridCellValidationEventArgs e)
        {
            if (ValidateCommand != null)
            {
                ValidateCommand.Execute(e);
                // Handled is set whenever a command is bound, without CanExecute being asked; with
                // no command the event is left untouched.
                e.Handled = true;
            }
        }
    }
}
