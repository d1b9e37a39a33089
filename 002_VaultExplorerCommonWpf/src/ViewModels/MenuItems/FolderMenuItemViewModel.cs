/*
 * Menu item that carries either a folder id or a browse option. Each public constructor sets one
 * of them and leaves the other null or BrowseItemsOption.None.
 */
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public class FolderMenuItemViewModel : MenuItemViewModel
    {
        public string Id { get; }
        public BrowseItemsOption Option { get; }

        public FolderMenuItemViewModel(string id)
            : this(id, BrowseItemsOption.None)
        {
        }

        public FolderMenuItemViewModel(BrowseItemsOption option)
            : this(null, option)
        {
        }

        /// <summary>
        /// This constructor is protected so derived items can supply an id and an option together.
        /// </summary>
        protected FolderMenuItemViewModel(string id, BrowseItemsOption option)
        {
            Id = id;
            Option = option;
        }
    }
}
