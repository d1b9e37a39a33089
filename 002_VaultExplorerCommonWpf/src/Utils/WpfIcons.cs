/*
 * Builds WPF bitmaps for vault icons. GDI+ icons from the SDK are fetched at 16, 32 or 64 pixels
 * according to the DPI factor and re-encoded as PNG into BitmapImages. The cache service calls
 * GetContentTypeImage and GetFriendlyNameImage with a scale factor. The friendly-name path first
 * maps a friendly name back to content type keys, using a lookup built once from a shared
 * constants table.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Constants;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Wpf.Utils
{
    /// <summary>
    /// Provides operations with WPF icons.
    /// </summary>
    public class WpfIcons
    {
        /// <summary>
        /// Use when converting from SDK Icon to WPF icon to have some predictable base.
        /// </summary>
        public const int StandardDpiIconImageSize = 16;
        /// <summary>
        /// Names are trimmed and upper-cased so that lookups ignore surrounding spaces and letter
        /// case. A lookup, rather than a dictionary, lets one name map to several content type
        /// keys.
        /// </summary>
        private static readonly System.Linq.ILookup<string, string> friendlyNameToContentTypeLookup = Constants
            .Constants
            .CFriendlyNameFromContentType
            .ToLookup(p => p.Value.Trim().ToUpperInvariant(), p => p.Key);

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        public static System.Windows.Media.Imaging.BitmapImage GetImage(System.Uri uri)
        {
            var uiImageSource = new System.Windows.Media.Imaging.BitmapImage();
            uiImageSource.BeginInit();
            uiImageSource.UriSource = uri;
            // OnLoad reads the whole image during EndInit, so the source is not held open
            // afterwards.
            uiImageSource.CacheOption = BitmapCacheOption.OnLoad;
            uiImageSource.EndInit();
            return uiImageSource;
        }

        /// <summary>
        /// Converts GDI+ image to WPF image
        /// </summary>
        /// <param name="image">Target</param>
        /// <returns></returns>
        public static BitmapImage ConvertToWfpImage(System.Drawing.Image image)
        {
            if (image == null)
                return null;

            var src = new BitmapImage();
            using (var stream = new MemoryStream())
            {
                // The GDI+ image is encoded to PNG in memory, and with OnLoad the decode finishes
                // inside EndInit, before the stream is disposed.
                image.Save(stream, ImageFormat.Png);
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.StreamSource = stream;
                src.EndInit();
            }

            return src;
        }

        /// <summary>
        /// Scales icon image for DPI enhanced apps and screens.
        /// </summary>
        /// <param name="bitmap">Target source</param>
        /// <param name="dpiFactor">Dpi factor based</param>
        /// <returns></returns>
        public static BitmapSource ScaleForDpiFactor(BitmapSource bitmap, DPIInfo dpiFactor)
        {
            if (bitmap == null)
                return null;

            // The ratio is the bitmap height over 16: a 32-pixel bitmap gives 2.0, and that ratio
            // is applied to the factor to get the X and Y scales.
            var dpiFactorScale = dpiFactor.Divide(bitmap.Height / StandardDpiIconImageSize);

            var scaleTransform = new ScaleTransform(dpiFactorScale.X, dpiFactorScale.Y);

            // TransformedBitmap applies the scale when rendered and leaves the source bitmap
            // unchanged.
            return new TransformedBitmap(bitmap, scaleTransform);
        }

        /// <summary>
        /// Gets content type <see cref="BitmapImage"/> based on content type guid and DPI info
        /// </summary>
        /// <param name="contentTypeId"></param>
        /// <param name="dpiFactor"></param>
        /// <returns></returns>
        public static BitmapSource GetContentTypeImage(string contentTypeId, DPIInfo dpiFactor)
        {
            var size = CalculateSize(dpiFactor);

            // A null SDK icon passes through ConvertToWfpImage as null.
            return ConvertToWfpImage(Icons.GetContentTypeIconNotCached(contentTypeId, size));
        }

        public static BitmapSource GetFriendlyNameImage(string friendlyName, DPIInfo dpiFactor)
        {
            string normalized = friendlyName?.Trim().ToUpperInvariant();
            // An unknown or blank name returns null without touching the SDK.
            if (string.IsNullOrWhiteSpace(normalized) || !friendlyNameToContentTypeLookup.Contains(normalized))
                return null;
            
            var contentTypeGuids = friendlyNameToContentTypeLookup[normalized];
            var size = CalculateSize(dpiFactor);
            // Select is lazy and FirstOrDefault stops at the first element, so only the first
            // content type key for the name is fetched.
            var image = contentTypeGuids.Select(contentTypeId => Icons.GetContentTypeIconNotCached(contentTypeId, size)).FirstOrDefault();            
            if (image == null)
                return null;

            return ConvertToWfpImage(image);
        }

        private static System.Drawing.Size CalculateSize(DPIInfo dpiFactor)
        {
            const int targetBitmapSize = 16;
            // Only X is checked: a factor of 1.0 gives 16 pixels, 2.0 gives 32, and any other
            // value, such as 1.25, 1.5 or 3.0, gives 64.
            return System.Math.Abs(dpiFactor.X - 1.0) < 0.00001 ? new System.Drawing.Size(targetBitmapSize, targetBitmapSize)
                                : System.Math.Abs(dpiFactor.X - 2.0) < 0.00001 ? new System.Drawing.Size(targetBitmapSize * 2, targetBitmapSize * 2)
                                : new System.Drawing.Size(targetBitmapSize * 4, targetBitmapSize * 4);
        }
    }
}
