/*
 * Works out the screen's DPI scale factor and converts it to absolute DPI. The parameterless
 * lookup builds a throwaway HwndSource and reads its device transform. It caches the result
 * process-wide for three seconds, so repeated calls, such as one per icon request from the image
 * cache service, don't create a window each time. A per-visual overload reads that visual's own
 * presentation source and falls back to the cached value when there is none.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Caching;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Interfaces.Services;

namespace VaultExplorer.Common.Wpf.Services
{
    /// <summary>
    /// Service implementation to provide DPI awareness functionality for the current hosting environment
    /// </summary>
    [Export(typeof(IDpiAwarenessService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class DpiAwarenessService : IDpiAwarenessService
    {
        /// <summary>
        /// Converts the current scale factor into absolute DPI, so a factor of 1.5 gives 144 on
        /// each axis.
        /// </summary>
        DPIInfo IDpiAwarenessService.GetDpi() => GetDpi(GetDpiScaleFactor());

        DPIInfo IDpiAwarenessService.GetDpiScaleFactor() => GetDpiScaleFactor();

        //A default value - the common value assigned to app DPI awareness
        static readonly DPIInfo DefaultDpiInfo = DPIInfo.Create(1.0, 1.0, isFactor: true);

        /// <summary>
        /// MemoryCache.Default is shared by the whole process, so this key names the single cached
        /// factor for every caller.
        /// </summary>
        private const string LastFactorCacheKey = "lastFactor";
        private static readonly MemoryCache lastFactorCache = MemoryCache.Default;

        public const double StandardDpi = 96.0;

        /// <summary>
        /// Calcs dpi (horizontal, vertical)from the current scale factor of screen
        /// </summary>
        internal static DPIInfo GetDpi(DPIInfo scaleFactor)
        {
            // The result is marked as an absolute DPI (isFactor false), which is the form that
            // ImageCacheKey requires.
            return DPIInfo.Create(scaleFactor.X * StandardDpi, scaleFactor.Y * StandardDpi, false);
        }

        internal static DPIInfo GetDpiScaleFactor()
        {
            DPIInfo? cachedValue = null;
            if (lastFactorCache.Contains(LastFactorCacheKey))
            {
                cachedValue = (DPIInfo)lastFactorCache[LastFactorCacheKey];
            }

            DPIInfo result;
            if (cachedValue == null)
            {
                // An HwndSource built with default parameters is enough to read the device
                // transform, and the using block disposes it straight after.
                using (HwndSource src = new HwndSource(new HwndSourceParameters()))
                {
                    if (src.CompositionTarget == null)
                    {
                        // When there is no composition target, 1.0 is returned and nothing is
                        // cached, so the next call tries again.
                        return DefaultDpiInfo;
                    }

                    Matrix dpiMatrix = src.CompositionTarget.TransformToDevice;

                    // M11 and M22 are the horizontal and vertical device scales: 1.0 at 96 DPI and
                    // 1.5 at 144 DPI.
                    result = DPIInfo.Create(dpiMatrix.M11, dpiMatrix.M22, isFactor: true);
                    // The absolute three-second expiry means a DPI change is picked up within a
                    // few seconds at most.
                    lastFactorCache.Add(LastFactorCacheKey, result, DateTimeOffset.Now.AddSeconds(3.0));
                }
            }
            else
            {
                result = cachedValue.Value;
            }
            return result;
        }

        /// <summary>
        /// Based on the PresentationSource, find the current DPI information
        /// </summary>
        /// <param name="visual"></param>
        /// <returns></returns>
        internal static DPIInfo GetDpiScaleFactor(Visual visual)
        {
            PresentationSource source = visual == null ? null : PresentationSource.FromVisual(visual);
            // A null visual, or one that is not shown in a live source, falls back to the cached
            // system-wide factor.
            if (source == null || source.IsDisposed || source.CompositionTarget == null)
            {
                return GetDpiScaleFactor();
            }

            Matrix m = source.CompositionTarget.TransformToDevice;

            return DPIInfo.Create(m.M11, m.M22, isFactor: true);
        }
    }
}
