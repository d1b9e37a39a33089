/*
 * Bindable menu entry that holds a header, an icon, a command and check state, and each setter
 * goes through Set for change notification. Child items come either from an empty collection
 * created at once or from a supplied factory that runs on first access to SubItems. ToString
 * recurses through the children for diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public class MenuItemViewModel : MenuItemViewModelBase
    {
        private System.Func<IEnumerable<MenuItemViewModelBase>> itemsGetter;
        private ObservableCollection<MenuItemViewModelBase> subItems;

        private bool isCheckable;
        private bool isChecked;
        private ICommand command;
        private object commandParameter;
        private ImageSource icon;
        private string header;
        private string selectorKey;

        public MenuItemViewModel()
        {
            subItems = new ObservableCollection<MenuItemViewModelBase>();
        }

        public MenuItemViewModel(Func<IEnumerable<MenuItemViewModelBase>> items)
        {
            // The factory is not called here. SubItems stays null until its first read, which
            // calls the factory once and caches the result.
            itemsGetter = items;
        }

        public string Header
        {
            get => header;
            set => Set(ref header, value);
        }

        public bool IsCheckable
        {
            get => isCheckable;
            set => Set(ref isCheckable, value);
        }

        public bool IsChecked
        {
            get => isChecked;
            set => Set(ref isChecked, value);
        }

        public ICommand Command
        {
            get => command;
            set => Set(ref command, value);
        }

        public object CommandParameter
        {
            get => commandParameter;
            set => Set(ref commandParameter, value);
        }

        public ImageSource Icon
        {
            get => icon;
            set => Set(ref icon, value);
        }

        public string SelectorKey
        {
            get => selectorKey;
            set => Set(ref selectorKey, value);
        }

        /// <summary>
        /// If no factory was given or it returns null, an empty collection is cached. Later changes
        /// in the factory's source are not picked up.
        /// </summary>
        public ObservableCollection<MenuItemViewModelBase> SubItems =>
            subItems ?? (subItems = new ObservableCollection<MenuItemViewModelBase>(itemsGetter?.Invoke() ?? Enumerable.Empty<MenuItemViewModelBase>()));

        public override string ToString()
        {
            // Calling this materialises SubItems and so runs a pending factory; nested items
            // format themselves recursively.
            return $"MenuItem(Header:{Header}, Checked:{(isChecked ? "T" : "F")}, {base.ToString()}, Items:[{string.Join(";", SubItems)}])";
        }
    }
}
