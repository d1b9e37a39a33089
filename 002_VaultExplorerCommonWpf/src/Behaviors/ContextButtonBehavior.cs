/*
 * Lets a button run a bound command with a bound parameter on each click. Attaching hooks the
 * button's Click event, detaching unhooks it, and the click handler asks CanExecute before calling
 * Execute.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    /// <summary>
    /// Adds options for binding commands to a <see cref="ButtonBase"/>.
    /// </summary>
    /// <seealso cref="DevExpress.Mvvm.UI.Interactivity.Behavior{T}" />
    public class ContextButtonBehavior
        : Behavior<ButtonBase>
    {
        /// <summary>
        /// All three properties default to null, so until a binding sets Command a click does
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ContextButtonBehavior), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ContextButtonBehavior), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(object), typeof(ContextButtonBehavior), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public object CommandTarget
        {
            get => GetValue(CommandTargetProperty);
            set => SetValue(CommandTargetProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Click += AssociatedObject_Click;
        }

        protected override void OnDetaching()
        {
            // Unhooking happens before base.OnDetaching, while AssociatedObject is still set; a
            // handler left attached would keep the button holding a reference to this behavior.
            AssociatedObject.Click -= AssociatedObject_Click;
            base.OnDetaching();
        }

        private void AssociatedObject_Click(object sender, RoutedEventArgs e)
        {
            // There's an odd circumstance on initialization where the view needs the state to be determined,
            // but the behavior binding will be null (unset).
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                // The same CommandParameter value checked by CanExecute is passed to Execute; when
                // CanExecute returns false the click is ignored.
                Command.Execute(CommandParameter);
            }
        }
    }
}
