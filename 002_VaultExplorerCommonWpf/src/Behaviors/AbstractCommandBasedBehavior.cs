using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Input;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    /// <summary>
    /// Abstract <see cref="Behavior{T}"/> that gets activated through <see cref="ICommand"/>s.
    /// </summary>
    /// <typeparam name="T">The dependency object type the view behavior is for.</typeparam>
    /// <seealso cref="DevExpress.Mvvm.UI.Interactivity.Behavior{T}" />
    public abstract class AbstractCommandBasedBehavior<T>
        : Behavior<T>
        where T : DependencyObject
    {
        /// <summary>
        /// Registered per closed generic type, so each T gets its own Command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(AbstractCommandBasedBehavior<T>));

        /// <summary>
        /// Gets or sets the command to execute.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
