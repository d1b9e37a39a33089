/*
 * Menu entry that sets the separator flag on construction and wraps the base description in its
 * text.
 */
namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public class MenuSeparatorViewModel : MenuItemViewModelBase
    {
        public MenuSeparatorViewModel()
        {
            IsSeparator = true;
        }

        public override string ToString()
        {
            return $"MenuSeparator({base.ToString()})";
        }
    }
}
