using System;
using System.Threading;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// The class provides management of busy state. This even allows nested busy blocks in,
    /// in this case the ViewModel gets out of the busy state after leaving the last use of the <see cref="DeclareBusyBlock"/>
    /// </summary>
    /// <example>
    /// <code>
    /// public class MyViewModel : BaseViewModel {
    ///     private readonly BusyMonitor busyMonitor = new BusyMonitor();
    ///     
    ///     public bool IsBusy {
    ///         get { return this.busyMonitor.IsBusy; }
    ///     }
    ///     
    ///     private async void StartBusyOperationAsync() {
    ///         using (this.busyMonitor.DeclareBusyBlock()) {
    ///             await this.BusyOperationAsync();
    ///         }
    ///         RaisePropertyChanged(nameof(IsBusy)); // Vital for correct functioning of UI
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class BusyMonitor : IDisposable
    {
        private int count;

        /// <summary>
        /// Volatile.Read ensures a count changed on another thread is seen.
        /// </summary>
        public bool IsBusy => Volatile.Read(ref this.count) != 0;

        /// <summary>
        /// Returns the monitor itself, and each Dispose undoes one increment. Every block must
        /// therefore be disposed exactly once, or the busy state drifts.
        /// </summary>
        public IDisposable DeclareBusyBlock()
        {
            Interlocked.Increment(ref this.count);
            return this;
        }

        public override string ToString()
        {
            return $"{nameof(BusyMonitor)}({this.count})";
        }

        void IDisposable.Dispose() => Interlocked.Decrement(ref this.count);
    }
}
