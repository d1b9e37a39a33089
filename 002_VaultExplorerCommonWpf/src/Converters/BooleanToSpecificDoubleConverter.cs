/*
 * Yields the double written in the converter parameter when the bound value reads as true, and 0
 * otherwise; reverse conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(bool), typeof(double))]
    public class BooleanToSpecificDoubleConverter : VaultConverterBase
    {
        private const double DefaultValue = 0;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resultIfTrue = ConvertToDouble(parameter);
            return ConvertToBoolean(value)
                ? resultIfTrue
                : DefaultValue;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses the value's text, so both a bool true and the string "true" pass; null,
        /// unparsable text or any other type reads as false.
        /// </summary>
        private bool ConvertToBoolean(object value)
        {
            var result = false;
            if(value != null)
            {
                bool.TryParse(value.ToString(), out result);
            }

            return result;
        }

        /// <summary>
        /// Parses with invariant culture, so "1.5" means one and a half on every machine; a null or
        /// unparsable parameter yields 0, because TryParse writes 0 on failure.
        /// </summary>
        private double ConvertToDouble(object value)
        {
            var result = DefaultValue;
            if (value != null)
            {
                double.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            }

            return result;
        }
    }
}
