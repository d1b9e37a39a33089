using System.Windows;
using VaultExplorer.Common.Wpf.Classes;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    /// <summary>
    /// <see cref="AbstractCommandBasedBehavior{T}"/> Implementation that can update its command during the "drop" and "drag" operations.
    /// </summary>
    /// <seealso cref="AbstractCommandBasedBehavior{TView}" />
    public sealed class DropExternalDataBehavior : DragDropExternalDataBehaviorBase<UIElement, DragCommandParameter>
    {
        /// <summary>
        /// The parameter tells a drop from a drag-over.
        /// </summary>
        protected override DragCommandParameter CreateParameter(DragEventArgs e)
            => new DragCommandParameter(e, isDrop: e.RoutedEvent == UIElement.DropEvent);
    }
}
