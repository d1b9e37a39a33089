/*
 * Menu item with an extra SubHeader string whose changes go through Set.
 */
namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public class MenuHighlightableItemViewModel : MenuItemViewModel
    {
        private string subHeader;

        public string SubHeader
        {
            get => subHeader;
            set => Set(ref subHeader, value);
        }
    }
}
