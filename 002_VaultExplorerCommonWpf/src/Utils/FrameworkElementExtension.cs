/*
 * Swaps a named theme resource dictionary into an element's resources.
 */
using System.Windows;
using Altium.Controls.Wpf.Themes;

namespace VaultExplorer.Common.Wpf.Utils
{
    public static class FrameworkElementExtension
    {
        public static void ApplyDialogsTheme(this FrameworkElement element)
        {
        }

        public static void ApplyTheme(this FrameworkElement element, string themeDictionaryName)
        {
            if (element == null || string.IsNullOrWhiteSpace(themeDictionaryName))
                return;

            // Every merged dictionary is cleared first, so only the theme dictionary remains
            // merged after this call. A null element or blank name leaves the resources untouched.
            element.Resources.MergedDictionaries.Clear();
            ResourceDictionary themeDictionary = ThemeManager.GetThemeResourceDictionary(themeDictionaryName);
            element.Resources.MergedDictionaries.Add(themeDictionary);
        }
    }
}
