/*
 * Moves keyboard focus to an element when its bound IFocusable model reports IsFocused. The check
 * runs when the element loads, when a newly bound source is already focused, and whenever the
 * source raises PropertyChanged for IsFocused. Change notifications are followed only for sources
 * that also implement INotifyPropertyChanged; other sources are checked only on load or when
 * bound. Focus is only ever given: IsFocused turning false does nothing.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.ComponentModel;
using System.Windows;
using VaultExplorer.Common.Interfaces.UI;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    public class FocusableDataBehavior : Behavior<FrameworkElement>
    {
        public VaultExplorer.Common.Interfaces.UI.IFocusable FocusableSource { get => (VaultExplorer.Common.Interfaces.UI.IFocusable)GetValue(FocusableSourceProperty); set => SetValue(FocusableSourceProperty, value); }

        public static readonly DependencyProperty FocusableSourceProperty = DependencyProperty.Register(nameof(FocusableSource), typeof(VaultExplorer.Common.Interfaces.UI.IFocusable), typeof(FocusableDataBehavior), new PropertyMetadata(OnFocusableSourceChanged));

        private static void OnFocusableSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FocusableDataBehavior thisValue = (FocusableDataBehavior)d;

            // Unsubscribing from the previous source first keeps a replaced model from still
            // moving focus to this element.
            if (e.OldValue is INotifyPropertyChanged oldSource && oldSource is VaultExplorer.Common.Interfaces.UI.IFocusable)
            {
                oldSource.PropertyChanged -= thisValue.OnModelPropertyChanged;
            }

            if (e.NewValue is INotifyPropertyChanged newSource && newSource is VaultExplorer.Common.Interfaces.UI.IFocusable)
            {
                newSource.PropertyChanged += thisValue.OnModelPropertyChanged;

                if ((newSource as VaultExplorer.Common.Interfaces.UI.IFocusable).IsFocused)
                {
                    // This can run before the behavior is attached, which is why UpdateFocus tests
                    // AssociatedObject for null.
                    thisValue.UpdateFocus();
                }
            }
        }

        protected override void OnAttached()
        {
            // We want to attach to the loaded event and only then check for updates.
            // See: https://www.codeproject.com/Tips/536345/WPF-Focus-Best-Practices
            base.OnAttached();
            AssociatedObject.Loaded += OnElementLoaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnElementLoaded;

            base.OnDetaching();
        }

        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            UpdateFocus();
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A notification with a null or empty property name does not match this name and is
            // ignored.
            if (e.PropertyName == nameof(VaultExplorer.Common.Interfaces.UI.IFocusable.IsFocused))
            {
                UpdateFocus();
            }
        }

        private void UpdateFocus()
        {
            // All four conditions must hold; an element whose Focusable is false is never focused,
            // even when the model asks.
            if (AssociatedObject != null && AssociatedObject.Focusable && FocusableSource != null && FocusableSource.IsFocused)
            {
                AssociatedObject.Focus();
            }
        }
    }
}
