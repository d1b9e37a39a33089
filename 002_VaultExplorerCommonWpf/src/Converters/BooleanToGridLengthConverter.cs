/*
 * Maps a bool, or several bound bools combined with AND, to a grid row or column length: false
 * collapses it to 0 pixels, and true gives the length named by the converter parameter. The
 * multi-value methods reduce their inputs to one bool, or repeat one bool, and reuse the
 * single-value methods.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(bool), typeof(GridLength))]
    [ValueConversion(typeof(bool[]), typeof(GridLength))]
    public class BooleanToGridLengthConverter : VaultConverterBase, IMultiValueConverter
    {
        private readonly GridLengthConverter converter = new GridLengthConverter();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(bool)value)
            {
                return new GridLength(0, GridUnitType.Pixel);
            }

            // The parameter uses grid length syntax read in invariant culture, such as "Auto",
            // "2*" for two star shares or "120" for 120 pixels; if parsing throws, the length
            // falls back to one star.
            string representation = parameter?.ToString();
            try
            {
                return (GridLength)converter.ConvertFromInvariantString(representation);
            }
            catch(Exception ex)
            {
                Logger.Debug(ex);
                return new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Only the collapsed 0-pixel length maps back to false; any shown length reads as true.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is not null && value is GridLength length && length != new GridLength(0, GridUnitType.Pixel);

        /// <summary>
        /// A non-bool entry counts as false, and an empty array gives true because All holds when
        /// there are no items.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            Convert(values.All(v => v is bool b && b), targetType, parameter, culture);

        /// <summary>
        /// Every source gets the same bool.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            Enumerable.Repeat(ConvertBack(value, targetTypes.First(), parameter, culture), targetTypes.Length).ToArray();
    }
}
