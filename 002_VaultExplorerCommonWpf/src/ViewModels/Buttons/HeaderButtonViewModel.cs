/*
 * Header button model that adds a bound command and a tag to a button descriptor.
 */
using System.Windows.Input;
using VaultExplorer.Common.Entities.Common;

namespace VaultExplorer.Common.Wpf.ViewModels.Buttons
{
    public class HeaderButtonViewModel : ButtonDescriptor
    {
        public ICommand Command { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// With no command the button is shown, otherwise visibility follows CanExecute(null).
        /// </summary>
        public bool IsVisible => Command == null || Command.CanExecute(null);
    }
}
