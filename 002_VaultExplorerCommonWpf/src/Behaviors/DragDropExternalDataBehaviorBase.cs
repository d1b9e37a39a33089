/*
 * Generic base that routes drag-over and drop events on a UI element to the inherited Command.
 * Derived classes build the command parameter from the drag event args through CreateParameter.
 * The base asks CanExecute during drag-over to choose the drop effect, and calls Execute on drop.
 * The attach and detach overrides are sealed, so every derived behavior keeps the same
 * subscriptions.
 */
using System.Windows;
using System.Windows.Input;
using VaultExplorer.Common.Wpf.Classes;

namespace VaultExplorer.Common.Wpf.Behaviors
{
    public class DragDropExternalDataBehaviorBase<TView, TCommandParameter> : AbstractCommandBasedBehavior<TView> where TView : UIElement where TCommandParameter : DragCommandParameterBase
    {
        /// <summary>
        /// Effect reported while the command accepts the drag; Copy unless set otherwise.
        /// </summary>
        public DragDropEffects AcceptedDropEffect { get; set; } = DragDropEffects.Copy;

        #region Behavior overrides

        protected sealed override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DragOver += OnDragOver;
            AssociatedObject.Drop += OnDrop;
        }

        protected sealed override void OnDetaching()
        {
            AssociatedObject.DragOver -= OnDragOver;
            AssociatedObject.Drop -= OnDrop;

            base.OnDetaching();
        }

        #endregion Behavior overrides

        /// <summary>
        /// Without an override the command receives default(TCommandParameter), which is null
        /// because the type is constrained to a class.
        /// </summary>
        protected virtual TCommandParameter CreateParameter(DragEventArgs e) => default;

        /// <summary>
        /// Evaluates the <see cref="Command"/>'s validity to the current drop target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (Command is ICommand command)
            {
                var arg = CreateParameter(e);
                // A rejected drag reports Scroll rather than the accepted effect, and Handled is
                // set either way; with no Command the event is left untouched for other handlers.
                e.Effects = command.CanExecute(arg) ? AcceptedDropEffect : DragDropEffects.Scroll;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Evaluates the <see cref="Command"/>'s validity to the current drop target during a drop operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (Command is ICommand command)
            {
                var arg = CreateParameter(e);
                // A fresh parameter is built for the drop; if CanExecute refuses it, the drop is
                // neither executed nor marked handled.
                if (command.CanExecute(arg))
                {
                    command.Execute(arg);
                    e.Handled = true;
                }
            }
        }
    }
}
