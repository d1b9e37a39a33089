/*
 * Converts an icon name into a named icon, rendered uncached at the parameter's size scaled to the
 * current DPI, with no fallback when the name has no icon. Its two protected helpers, one turning
 * the size parameter into pixels and one shaping a bitmap for the binding target, are shared with
 * derived converters.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Services;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(string), typeof(System.Windows.Controls.Image))]
    [ValueConversion(typeof(string), typeof(ImageSource))]
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class FriendlyNameToImageConverter : VaultConverterBase
    {
        private static readonly System.Windows.SizeConverter sizeConverter = new System.Windows.SizeConverter();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string friendlyName) || string.IsNullOrWhiteSpace(friendlyName))
            {
                return null;
            }                

            var intSize = ConvertParameterToGdiSize(parameter, DpiAwarenessService.GetDpiScaleFactor());

            var bitmapSource = WpfIcons.ConvertToWfpImage(
                Icons.GetNamedIconNotCached(friendlyName, intSize));

            return PrepareTargetImage(bitmapSource, targetType);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();

        protected object PrepareTargetImage(BitmapImage bitmap, Type targetType)
        {
            // A null bitmap is returned as null for every target, so an Image target gets no
            // control at all.
            if (bitmap == null
                || targetType == typeof(ImageSource) || targetType == typeof(BitmapImage))
            {
                return bitmap;
            }

            // The Image takes the bitmap's Width and Height, which WPF reports in
            // device-independent units derived from the pixel size and the bitmap's DPI.
            return new System.Windows.Controls.Image { Source = bitmap, Width = bitmap.Width, Height = bitmap.Height };
        }

        /// <summary>
        /// Parameter text such as "32,32" gives a 32 by 32 logical size, while blank, non-string or
        /// unsupported input keeps 16 by 16. The size is then rounded up to whole pixels after DPI
        /// scaling, so 24.3 becomes 25.
        /// </summary>
        protected System.Drawing.Size ConvertParameterToGdiSize(object parameter, DPIInfo dpiFactor)
        {
            var defaultSize = new System.Windows.Size(16, 16);
            if (parameter is string paramString && !string.IsNullOrWhiteSpace(paramString))
            {
                try
                {
                    var wpfSize = sizeConverter.ConvertFromInvariantString(paramString);
                    if (wpfSize is not null)
                    {
                        defaultSize = (System.Windows.Size)wpfSize;
                    }
                }
                catch (NotSupportedException ex)
                {
                    Logger.Debug(ex);
                }
            }

            return new System.Drawing.Size((int)Math.Ceiling(dpiFactor.ScaleToDpiX(defaultSize.Width)),
                (int)Math.Ceiling(dpiFactor.ScaleToDpiY(defaultSize.Height)));
        }
    }
}
