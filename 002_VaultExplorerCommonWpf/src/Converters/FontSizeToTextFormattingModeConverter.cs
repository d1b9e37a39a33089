/*
 * Picks Display text formatting for font sizes under 15 and Ideal otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace VaultExplorer.Common.Wpf.Converters
{
    public class FontSizeToTextFormattingModeConverter : VaultConverterBase
    {
        /// <summary>
        /// Only a boxed double is tested; an int, null or any other type gives Ideal, and so does
        /// exactly 15.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is not null && value is double fontSize && fontSize < 15
                ? TextFormattingMode.Display
                : TextFormattingMode.Ideal;

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
