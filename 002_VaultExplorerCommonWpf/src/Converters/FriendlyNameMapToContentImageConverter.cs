/*
 * Extends the friendly-name icon converter with caching and a fallback chain for content images.
 * Each request is looked up in the image cache service under the name plus the parameter text. On
 * a miss, CreateImageCore renders a bitmap from the first source that yields one: a preset id from
 * the static map, the named icon, the content-type icon, and finally the unknown item type icon.
 * The base class's PrepareTargetImage then shapes the result for the target type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VaultExplorer.Common.Classes;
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
    public class FriendlyNameMapToContentImageConverter : FriendlyNameToImageConverter
    {
        /// <summary>
        /// PublicationOnly lets concurrent first callers each run the resolve and keeps the first
        /// value published; a null result is kept like any other value.
        /// </summary>
        private Lazy<IWpfImageCacheService> cacheService = new Lazy<IWpfImageCacheService>(
            () => ComponentCompositionService.Instance.TryResolve<IWpfImageCacheService>(),
            LazyThreadSafetyMode.PublicationOnly);

        private IWpfImageCacheService CacheService => cacheService.Value;

        //namedIcon filename to svg guid map
        private static readonly Dictionary<string, string> fileNameToSvgGuidMap = new Dictionary<string, string>
        {
            ["3dModelPreview"] = "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628",
            ["AltiumBinaryFileDetails"] = "EF23E378-FE60-467B-B44C-59B0416A2059",
            ["Datasheet"] = "E7A7EE4E-DBDC-4997-A540-238752C22516",
            ["DesignObjectsPreview"] = "CB6F2064-E317-11DF-B822-12313F0024A2",
            ["Layer-Stack"] = "CF332978-0B52-4C68-96D3-C08953FA6EEE",
            ["OutputJobPreview"] = "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE",
            ["PartModelPreview"] = "CB09A478-E317-11DF-B822-12313F0024A2",
            ["SupplyChain"] = "4CA36109-6D59-4C66-8F48-F874769D26CE",
            ["Symbol"] = "CB22DA24-E317-11DF-B822-12313F0024A2",
            ["SimModel"] = "CB8A2ED6-E317-11DF-B822-12313F0024A2",
            ["276"] = "D401A12E-572D-4E10-B9BA-1032379166F1",
        };

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string friendlyName = value as string;
            if (string.IsNullOrWhiteSpace(friendlyName))
            {
                return null;
            }
            
            var dpiFactor = DpiAwarenessService.GetDpiScaleFactor();

            // A non-string parameter adds nothing to the key: "Symbol" with "24,24" is keyed as
            // "Symbol24,24", while "Symbol" with no parameter is keyed as "Symbol".
            var key = friendlyName + (parameter as string);
            // The cache must return a BitmapImage, since the result is cast to that type; the
            // factory receives the same dpiFactor that is passed to the cache call.
            var bitmapSource = (BitmapImage)CacheService.GetImageForKey(key,dpiFactor,null, _ => CreateImageCore(friendlyName, parameter, dpiFactor));

            return PrepareTargetImage(bitmapSource, targetType);
        }

        private BitmapImage CreateImageCore(string iconName,object parameter, DPIInfo dpiFactor)
        {
            //first-chance: a hard-coded guid-specified icon is chosen from the map.
            Bitmap bitmap = null;
            var defaultSize = ConvertParameterToGdiSize(parameter, dpiFactor);
            // The map lookup is case-sensitive, so only an exact key such as "Symbol" uses its
            // preset id, and that id is then passed as a content-type icon key.
            if (fileNameToSvgGuidMap.TryGetValue(iconName, out string presetSvgId))
            {
                bitmap = Icons.GetContentTypeIconNotCached(presetSvgId, defaultSize);
            }

            //1+. try exact nameicon
            //2+. try contenttype to svg file
            //3+. otherwise, the hardcoded "UnknownItemType" svg file
            bitmap = bitmap ?? Icons.GetNamedIconNotCached(iconName, defaultSize)
                ?? Icons.GetContentTypeIconNotCached(iconName, defaultSize)
                ?? Icons.GetContentTypeIconNotCached("UnknownItemType", defaultSize);

            //convert to wpf here.
            return WpfIcons.ConvertToWfpImage(bitmap);
        }
    }
}
