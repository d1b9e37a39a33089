/*
 * Chooses a data template by looking up a resource whose key is the item's text.
 */
using System.Windows;
using System.Windows.Controls;

namespace VaultExplorer.Common.Wpf.Selectors
{
    public class SelectorKeyToIconSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is null)
            {
                return null;
            }
            if (!(container is FrameworkElement element))
            {
                return null;
            }
            object key = item.ToString();
            // A missing resource, or one that is not a DataTemplate, gives null.
            return element.TryFindResource(key) as DataTemplate;
        }
    }
}
