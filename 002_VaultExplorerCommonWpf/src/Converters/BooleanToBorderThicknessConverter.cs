/*
 * Maps a bool to a one-unit border on all four sides (true) or no border (false), and maps a
 * thickness back to a bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(bool), typeof(Thickness))]
    public class BooleanToBorderThicknessConverter : VaultConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a bool; the direct cast throws for null or any other type.
            return new Thickness((bool)value ? 1 : 0);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Thickness thickness)
            {
                // Any nonzero side counts: Thickness(0,0,0,1) sums to 1, so it reads as true.
                return thickness.Left + thickness.Top + thickness.Right + thickness.Bottom > 0;
            }
            else
            {
                return false;
            }
        }
    }
}
