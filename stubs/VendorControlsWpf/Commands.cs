// Stand-in for the vendor's WPF controls library: delegate commands. No WPF type here; only
// CommandRequery (Controls.cs), which WPF controls reach when they listen for CanExecuteChanged.
using System;
using System.Windows.Input;

namespace Altium.Controls.Wpf
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandRequery.Add(value);
            remove => CommandRequery.Remove(value);
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(Convert(parameter));

        public void Execute(object parameter) => execute(Convert(parameter));

        private static T Convert(object parameter) => parameter == null ? default : (T)parameter;
    }

    public class SimpleCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public SimpleCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandRequery.Add(value);
            remove => CommandRequery.Remove(value);
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        public void Execute(object parameter) => execute();
    }
}
