/*
 * Header button that also carries an observable list of menu items for its popup.
 */
using System.Collections.ObjectModel;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;

namespace VaultExplorer.Common.Wpf.ViewModels.Buttons
{
    public class HeaderPopupButtonViewModel : HeaderButtonViewModel
    {
        /// <summary>
        /// The collection is created once and never replaced, so bindings can keep their reference
        /// to it.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ActionsMenu { get; } = new ObservableCollection<MenuItemViewModel>();
    }
}
