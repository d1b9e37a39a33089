// Stand-in for the vendor's WPF controls library: the property-change base of view models.
// No WPF type here (nor in ObservableCollectionEx.cs, ColumnSettings.cs): classes of the part
// that runs under Mono derive from these.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Altium.Controls.Wpf
{
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName) => OnPropertyChanged(propertyName);

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Stores and notifies only when the value differs; returns whether it did.</summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>Stores and notifies even when the value is the same.</summary>
        protected void UnconditionalSet<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>Like Set, then runs the action when the value changed.</summary>
        protected bool SetAndRun<T>(ref T field, T value, Action action, [CallerMemberName] string propertyName = null)
        {
            if (!Set(ref field, value, propertyName))
                return false;
            action();
            return true;
        }

        /// <summary>Stores a changed value and notifies each of the given property names.</summary>
        protected bool SetAndNotifyChangedProperties<T>(ref T field, T value, params string[] propertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
            return true;
        }
    }
}

namespace Altium.Controls.Wpf.Dialogs
{
    /// <summary>Base of dialog view models.</summary>
    public abstract class ViewModelBase : NotifyPropertyChangedBase
    {
    }
}
