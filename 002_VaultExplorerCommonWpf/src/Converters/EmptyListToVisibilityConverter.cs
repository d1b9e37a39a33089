/*
 * Maps a sequence to a Visibility by whether it has any items, and Invert swaps the two results.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VaultExplorer.Common.Wpf.Extensions;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(IEnumerable), typeof(Visibility))]
    public class EmptyListToVisibilityConverter : VaultConverterBase
    {
        public bool Invert
        {
            get; set;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var defaultVisibility = Invert ? Visibility.Collapsed : Visibility.Visible;
            var alternativeVisibility = !Invert ? Visibility.Collapsed : Visibility.Visible;
            // A null or non-enumerable value counts as empty, and at most one item is read; with
            // Invert off, an empty list gives Visible and a non-empty one gives Collapsed.
            return (value as IEnumerable).IsNullOrEmpty() ? defaultVisibility : alternativeVisibility;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
