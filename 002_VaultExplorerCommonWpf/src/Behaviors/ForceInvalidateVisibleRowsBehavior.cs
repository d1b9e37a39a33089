using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    /// <summary>
    /// Makes visible grid rows re-raise their change notifications when the bound model property
    /// changes.
    /// </summary>
    public class ForceInvalidateVisibleRowsBehavior : Behavior<GridControl>
    {
        public static readonly DependencyProperty InvalidateRequestedProperty
            = DependencyProperty.Register(nameof(InvalidateRequested), typeof(bool), typeof(ForceInvalidateVisibleRowsBehavior), new FrameworkPropertyMetadata(false,
                                                                                    OnInvalidateRequestedPropertyChanged));

        /// <summary>
        /// When set, the refresh is queued on the dispatcher at AsyncInvokePriority; otherwise it
        /// runs at once.
        /// </summary>
        public bool IsAsync { get; set; } = true;

        public DispatcherPriority AsyncInvokePriority { get; set; } = DispatcherPriority.DataBind;
        public bool InvalidateRequested { get => (bool)GetValue(InvalidateRequestedProperty); set => SetValue(InvalidateRequestedProperty, value); }

        private string lastBoundSourcePropertyName;
        private INotifyPropertyChanged lastBoundSource;

        /// <summary>
        /// Subscribe for changes to the model bound to when the <see cref="InvalidateRequested"/> property is set
        /// to this behavior when this property's bindings changes. 
        /// </summary>
        private static void OnInvalidateRequestedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (ForceInvalidateVisibleRowsBehavior)d;
            // Issue: if the model is a Dependency then the binding may be re-written to a forwarding binding (that doesn't actually point to 'InvalidateRequested' but to something else.
            // This is ok, and will be handled on propertychanged events. However, if the binding is removed from the behavior we want to be sure to unsubscribe from the previous binding source.
            if (!BindingOperations.IsDataBound(behavior, e.Property))
            {
                if (behavior.lastBoundSource != null)
                {
                    behavior.lastBoundSource.PropertyChanged -= behavior.OnGridContextPropertyChanged;
                    behavior.lastBoundSource = null;
                }
                behavior.lastBoundSourcePropertyName = null;
                return;
            }

            if (behavior.lastBoundSource != null)
            {
                // Drops the previous subscription before rebinding so the handler is never
                // attached twice.
                behavior.lastBoundSource.PropertyChanged -= behavior.OnGridContextPropertyChanged;
            }

            var binding = BindingOperations.GetBinding(behavior, e.Property);
            behavior.lastBoundSourcePropertyName = binding?.Path?.Path;
            behavior.lastBoundSource = binding?.Source as INotifyPropertyChanged;
            if (!string.IsNullOrWhiteSpace(behavior.lastBoundSourcePropertyName))
            {
                if (behavior.lastBoundSource == null)
                {
                    // A binding with no explicit source falls back to the grid's DataContext.
                    behavior.lastBoundSource = (behavior.AssociatedObject?.DataContext as INotifyPropertyChanged);
                }
                if (behavior.lastBoundSource != null)
                {
                    behavior.lastBoundSource.PropertyChanged += behavior.OnGridContextPropertyChanged;
                    // Keeps the last path segment, matching PropertyChanged names; "Model.Refresh"
                    // becomes "Refresh".
                    var lastDotIndex = behavior.lastBoundSourcePropertyName.LastIndexOf(".");
                    if (lastDotIndex >= 0)
                    {
                        behavior.lastBoundSourcePropertyName = behavior.lastBoundSourcePropertyName.Substring(lastDotIndex + 1);
                    }
                }
            }
        }

        private static void InvalidateVisibleRows(GridControl grid)
        {
            // Updates are batched, and EndDataUpdate in finally runs even if one row throws.
            grid.BeginDataUpdate();
            try
            {
                // Visible rows that are not a NotifyPropertyChangedBase, such as group rows, are skipped.
                var visibleRows = Enumerable.Range(0, grid.VisibleRowCount).Select(grid.GetRowHandleByVisibleIndex).Select(grid.GetRow).OfType<NotifyPropertyChangedBase>();
                foreach (var item in visibleRows)
                {
                    // Passing null signals that every property of the row changed.
                    item.RaisePropertyChanged(null);
                }
            }
            finally
            {
                grid.EndDataUpdate();
            }
        }

        private void OnGridContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // only handle events that produce legitimate changes that will be directed to the binding
            if (lastBoundSource != null && lastBoundSourcePropertyName != null && lastBoundSourcePropertyName == e.PropertyName)
            {
                // Queued on the dispatcher when async, so the refresh runs after the current change finishes.
                if (IsAsync)
                {
                    AssociatedObject.Dispatcher.BeginInvoke(AsyncInvokePriority, (Action<GridControl>)InvalidateVisibleRows, AssociatedObject);
                }
                else
                {
                    InvalidateVisibleRows(AssociatedObject);
                }
            }
        }
    }
}
