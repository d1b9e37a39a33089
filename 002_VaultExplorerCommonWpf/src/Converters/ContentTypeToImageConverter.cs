/*
 * Converts a content-type key string into an icon at a logical size taken from the converter
 * parameter, 16 by 16 by default, and rendered for the current DPI. Sizes near the standard icon
 * size come from the image cache service, while larger ones are rendered uncached. A key with no
 * icon is retried with the generic-or-unknown key from Constants. ImageSource and BitmapImage
 * targets get the bitmap itself, and any other target gets an Image control wrapping it.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Constants;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Services;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Wpf.Converters
{
    [ValueConversion(typeof(string), typeof(System.Windows.Controls.Image))]
    [ValueConversion(typeof(string), typeof(ImageSource))]
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class ContentTypeToImageConverter : VaultConverterBase
    {
        /// <summary>
        /// Passed as the condition of the not-found diagnostic call below.
        /// </summary>
        private const bool DeepDiagnosticsOn = false;

        private static readonly System.Windows.SizeConverter sizeConverter = new System.Windows.SizeConverter();

        [Import]
        private IWpfImageCacheService imageCacheService =null;
        /// <summary>
        /// Set by the [Import] when composition fills it, otherwise resolved on first use and kept;
        /// while the resolve returns null, each access tries again.
        /// </summary>
        private IWpfImageCacheService IconCacheService =>
             imageCacheService ?? (imageCacheService = ComponentCompositionService.Instance.TryResolve<IWpfImageCacheService>());

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string iconKey) || string.IsNullOrWhiteSpace(iconKey))
            {
                return null;
            }

            ImageSource bitmapSource = null;
            var defaultSize = new System.Windows.Size(16, 16);
            // The parameter uses size syntax such as "24,24"; only NotSupportedException is
            // caught, which leaves the 16 by 16 default in place.
            if (parameter is string paramString && !string.IsNullOrWhiteSpace(paramString))
            {
                try
                {
                    defaultSize = (System.Windows.Size)sizeConverter.ConvertFromInvariantString(paramString);
                }
                catch(NotSupportedException ex)
                {
                    Logger.Debug(ex);
                }
            }

            // Only a request more than 1% larger than the standard icon size in either dimension,
            // such as 1.5 times it, bypasses the cache.
            bool isCustomSize = defaultSize.Width / WpfIcons.StandardDpiIconImageSize > 1.01 ||
                defaultSize.Height / WpfIcons.StandardDpiIconImageSize > 1.01;
            var dpiFactor = DpiAwarenessService.GetDpiScaleFactor();
            // Math.Ceiling rounds a fractional scaled size up, so 24.3 becomes 25 pixels.
            var intSize = new System.Drawing.Size((int)Math.Ceiling(dpiFactor.ScaleToDpiX(defaultSize.Width)),
                (int)Math.Ceiling(dpiFactor.ScaleToDpiY(defaultSize.Height)));

            bitmapSource = GetImageSource(iconKey, isCustomSize, intSize, dpiFactor);
            if (bitmapSource is null)
            {
                Logger.DebugIf(DeepDiagnosticsOn, "Not found icon for content type: " + iconKey);
                bitmapSource = GetImageSource(Constants.Constants.GetGenericOrUnknownIconKey(iconKey), isCustomSize, intSize, dpiFactor);
            }
            
            if (targetType == typeof(ImageSource) || targetType == typeof(BitmapImage))
            {
                return bitmapSource;
            }

            // The Image is sized in device-independent units at the requested logical size.
            return new System.Windows.Controls.Image { Source = bitmapSource, Width = defaultSize.Width, Height = defaultSize.Height };
        }

        private ImageSource GetImageSource(string iconKey, bool isCustomSize, System.Drawing.Size intSize,DPIInfo dpiFactor)
        {
            try
            {
                return isCustomSize
                    ? WpfIcons.ConvertToWfpImage(Icons.GetContentTypeIconNotCached(iconKey, intSize))
                    : IconCacheService.GetImageForContentType(iconKey, dpiFactor);
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                // Any exception, including the one raised by calling a null cache service, falls
                // back to rendering the icon uncached at the pixel size; a throw from this
                // fallback is not caught.
                return WpfIcons.ConvertToWfpImage(Icons.GetContentTypeIconNotCached(iconKey, intSize));
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
