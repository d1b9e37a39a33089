/*
 * Caches frozen WPF icons, keyed by a content type GUID or friendly name together with the
 * absolute DPI they were rendered for. Callers pass a scale factor, or let it be read from
 * DpiAwarenessService. GetImageCore turns the factor into absolute DPI, builds an ImageCacheKey,
 * and creates the image through the supplied factory only on a cache miss. Because the part is
 * Shared, one dictionary serves the whole composition container, and entries are never removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Constants;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Utils;

namespace VaultExplorer.Common.Wpf.Services
{
    /// <summary>
    /// Service implementation to provide icons caching
    /// </summary>
    [Export(typeof(IWpfImageCacheService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class WpfImageCacheService : IWpfImageCacheService
    {
        /// <summary>
        /// A concurrent dictionary, because icons may be requested from several threads at once.
        /// </summary>
        private readonly ConcurrentDictionary<ImageCacheKey, ImageSource> imageCache = [];

        public ImageSource GetImageForContentType(string contentType)
        {
            // A blank content type returns null before the DPI lookup is done.
            if (string.IsNullOrWhiteSpace(contentType)) return null;

            DPIInfo dpiFactor = DpiAwarenessService.GetDpiScaleFactor();
            return GetImageForContentType(contentType, dpiFactor);
        }

        public ImageSource GetImageForContentType(string contentType, DPIInfo dpiFactor)
        {
            return GetImageForKey(contentType, dpiFactor, null, _ => GetDpiScaledImageForContentTypeGuid(contentType, dpiFactor));
        }

        public ImageSource GetImageForFriendlyName(string friendlyName, DPIInfo dpiFactor)
        {
            return GetImageForKey(friendlyName, dpiFactor, null, _ => GetDpiScaledImageForFriendlyName(friendlyName, dpiFactor));
        }

        public ImageSource GetImageForKey(string key, DPIInfo dpiFactor, object factoryArg, Func<object, ImageSource> dpiScaledImageFactory = null)
        {
            // This only logs. A factor below 1.0 still goes on to be cached and rendered.
            Logger.DebugIf(dpiFactor.IsFactor && dpiFactor.Y < 1.0, "DpiFactor argument looks suspicious, expected >= 1 (96.0 or more)");

            // A blank key, an absolute DPI value instead of a factor, or a near-zero Y factor all
            // give null, with no cache entry and no factory call.
            if (string.IsNullOrWhiteSpace(key) || !dpiFactor.IsFactor || Math.Abs(dpiFactor.Y) <= 0.00001) return null;
            
            return GetImageCore(key, dpiFactor, factoryArg, dpiScaledImageFactory);
        }

        internal static ImageSource GetDpiScaledImageForContentTypeGuid(string contentTypeGuid, DPIInfo dpiFactor)
        {
            var result = WpfIcons.GetContentTypeImage(contentTypeGuid, dpiFactor);
            // Freezing makes the image read-only and usable from threads other than the one that
            // created it, which a shared cache needs.
            if (result != null && result.CanFreeze)
                result.Freeze();
            return result;
        }

        internal static ImageSource GetDpiScaledImageForFriendlyName(string friendlyName, DPIInfo dpiFactor)
        {
            var result = WpfIcons.GetFriendlyNameImage(friendlyName, dpiFactor);
            if (result != null && result.CanFreeze)
                result.Freeze();
            return result;
        }

        private ImageSource GetImageCore(string contentType, DPIInfo dpiFactor, object factoryArg, Func<object, ImageSource> dpiScaledImageFactory = null)
        {
            // The factor is turned into absolute DPI here because ImageCacheKey rejects factors. A
            // factor of 2.0 is stored as 192.
            DPIInfo targetDpiInfo = DpiAwarenessService.GetDpi(dpiFactor);

            ImageCacheKey imageKey = new ImageCacheKey(contentType, targetDpiInfo);

            // On a miss the factory runs and its result is stored, including a null result, so
            // later calls for the same key and DPI return that null. Under contention, GetOrAdd
            // may run the factory more than once, but only one result is kept.
            return imageCache.GetOrAdd(imageKey, _ => dpiScaledImageFactory(factoryArg));
        }
    }

    /// <summary>
    /// Represents composite cache key: content type + dpi
    /// </summary>
    internal struct ImageCacheKey : IEqualityComparer<ImageCacheKey>
    {
        //Standard icons
        //key: for standard icons this is Content Type Guid
        //key: for envisioned icons this is Friendly Name string
        private readonly string imageSourceKey;

        //DPI enabled scale factor (96.0 for 100%)
        private readonly DPIInfo dpiInfo;

        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="imageSourceKey">Content Type GUID or Friendly Name</param>
        /// <param name="dpiInfo">Current DPI</param>
        public ImageCacheKey(string imageSourceKey, DPIInfo dpiInfo)
        {
            // Both checks throw, so callers must pass a non-blank key and an absolute DPI.
            if (string.IsNullOrWhiteSpace(imageSourceKey))
                throw new ArgumentException(nameof(imageSourceKey));

            if (dpiInfo.IsFactor)
                throw new ArgumentException(nameof(dpiInfo));

            // Upper-casing makes keys that differ only in letter case share one cache entry.
            this.imageSourceKey = imageSourceKey.ToUpper();
            this.dpiInfo = dpiInfo;            
        }

        internal string ImageSourceKey => imageSourceKey;

        internal DPIInfo Dpi => this.dpiInfo;

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        public override bool Equals(object o)
        {
            if (o == null || !(o is ImageCacheKey))
            {
                return false;
            }

            return Equals(this, (ImageCacheKey)o);
        }

        public override string ToString()
        {
            return $"ImageCacheKey({ImageSourceKey}, {dpiInfo.ToString()})";
        }

        /// <summary>
        /// Keys match when the upper-cased strings are equal under ordinal comparison and the DPI
        /// values are equal under DPIInfo's own comparer.
        /// </summary>
        public bool Equals(ImageCacheKey x, ImageCacheKey y)
        {
            if (x.imageSourceKey == y.imageSourceKey)
            {
                return x.dpiInfo.Equals(x.dpiInfo, y.dpiInfo);
            }

            return false;
        }

        public int GetHashCode(ImageCacheKey obj)
        {
            // The hash combines both parts with XOR, so equal keys always give equal hashes.
            return obj.dpiInfo.GetHashCode() ^ DXP.Utils.GetFxHashCode(obj.imageSourceKey);
        }
    }
}
