using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VaultExplorer.Common.Wpf.Converters
{
    /// <summary>
    /// Base of the value converters; as a markup extension a converter can be used in XAML
    /// without a resource entry.
    /// </summary>
    public abstract class VaultConverterBase : MarkupExtension, IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
