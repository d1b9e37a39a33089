/*
 * Folder menu item with a separate icon for its checked state. The browse option defaults to None,
 * and the icon setter goes through Set.
 */
using System.Windows.Media;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public class FolderMenuRadioItemViewModel : FolderMenuItemViewModel
    {
        private ImageSource iconChecked;

        public FolderMenuRadioItemViewModel(string id, BrowseItemsOption option = BrowseItemsOption.None)
            : base(id, option)
        {
        }

        public ImageSource IconChecked
        {
            get => iconChecked;
            set => Set(ref iconChecked, value);
        }
    }
}
