/*
 * Common base for menu entries. It holds a notifying separator flag and an untyped Tag for caller
 * data. Its short ToString is embedded by derived items in their own.
 */
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.ViewModels.MenuItems
{
    public abstract class MenuItemViewModelBase : NotifyPropertyChangedBase
    {
        private bool isSeparator;

        public bool IsSeparator
        {
            get => isSeparator;
            set => Set(ref isSeparator, value);
        }

        public object Tag { get; set; }

        public override string ToString()
        {
            return $"Separator:{(isSeparator ? "T" : "F")}, Tag:{Tag}";
        }
    }
}
