/*
 * Leaves both directions abstract, so each derived converter must supply Convert and ConvertBack,
 * the pair that WPF bindings call through IValueConverter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VaultExplorer.Common.Wpf.Converters
{
    /// <summary>
    /// Base of the value converters.
    /// </summary>
    public abstract class VaultConverterBase : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
