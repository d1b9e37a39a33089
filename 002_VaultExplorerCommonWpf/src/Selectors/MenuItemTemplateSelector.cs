/*
 * Picks menu item container templates by the item's runtime type. The templates are loaded once
 * from a packed resource dictionary, and when there is no exact match the lookup walks up the base
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VaultExplorer.Common.Wpf.Selectors
{
    public class MenuItemTemplateSelector : ItemContainerTemplateSelector
    {
        private const string MenuTemplatesResourceDictionary = "pack://application:,,,/VaultExplorer.Common.Wpf;component/Resources/MenuItemTemplateDictionary.xaml";
        private static readonly Dictionary<Type, DataTemplate> Dictionary;

        static MenuItemTemplateSelector()
        {
            // Each ItemContainerTemplate must declare a Type as its DataType; two templates for
            // the same type make ToDictionary throw and fail the static initialization.
            Dictionary = new ResourceDictionary { Source = new Uri(MenuTemplatesResourceDictionary) }
                    .Values
                    .OfType<ItemContainerTemplate>()
                    .ToDictionary(t => (Type)t.DataType, t => (DataTemplate)t);
        }

        private DataTemplate Find(Type type)
        {
            if (type == null)
            {
                return null;
            }

            // An item whose own type has no entry but whose base type does gets the base type's
            // template; going past object yields null.
            return !Dictionary.TryGetValue(type, out var dataTemplate)
                ? Find(type.BaseType)
                : dataTemplate;
        }

        public override DataTemplate SelectTemplate(object item, ItemsControl parentItemsControl)
        {
            return Find(item?.GetType());
        }
    }
}
