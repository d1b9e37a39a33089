/*
 * Chains a list of value converters, feeding each one's output into the next in list order and
 * returning the last result; conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VaultExplorer.Common.Wpf.Converters
{
    public class CompositeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
            {
                return value;
            }

            // Every stage gets the same targetType, parameter and culture, and an empty list
            // returns the input unchanged.
            foreach (IValueConverter converter in Converters)
            {
                value = converter.Convert(value, targetType, parameter, culture);
                // A stage that returns Binding.DoNothing stops the chain, and that marker is what
                // the binding receives.
                if (value == Binding.DoNothing)
                {
                    break;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public List<IValueConverter> Converters { get; } = new List<IValueConverter>();
    }
}
