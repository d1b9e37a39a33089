// Stand-in for the vendor's WPF controls library: an observable collection whose change events can
// be held back while it is rebuilt. No WPF type here.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Altium.Controls.Wpf
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private int suppressDepth;
        private bool changedWhileSuppressed;

        /// <summary>
        /// Until the returned block is disposed no change event is raised; then, if anything
        /// changed, one Reset is raised for the lot.
        /// </summary>
        public IDisposable DeclareSuppressChangeEventsBlock()
        {
            suppressDepth++;
            return new SuppressBlock(this);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (suppressDepth > 0)
                changedWhileSuppressed = true;
            else
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (suppressDepth > 0)
                changedWhileSuppressed = true;
            else
                base.OnPropertyChanged(e);
        }

        private void EndSuppress()
        {
            if (--suppressDepth > 0 || !changedWhileSuppressed)
                return;
            changedWhileSuppressed = false;
            base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private sealed class SuppressBlock : IDisposable
        {
            private ObservableCollectionEx<T> owner;

            public SuppressBlock(ObservableCollectionEx<T> owner) => this.owner = owner;

            public void Dispose()
            {
                owner?.EndSuppress();
                owner = null;
            }
        }
    }
}
