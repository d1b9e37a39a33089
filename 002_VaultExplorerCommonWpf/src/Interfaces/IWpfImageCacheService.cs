/*
 * Contract for getting WPF image sources by content type, friendly name or key, optionally with
 * DPI information; the key overload also takes an argument and an optional factory that receives
 * an object and returns an image.
 */
using System;
using System.Windows.Media;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IWpfImageCacheService
    {
        ImageSource GetImageForContentType(string contentType);

        ImageSource GetImageForContentType(string contentType, DPIInfo dpiFactor);

        ImageSource GetImageForFriendlyName(string friendlyName, DPIInfo dpiFactor);

        ImageSource GetImageForKey(string key, DPIInfo dpiFactor, object factoryArg, Func<object, ImageSource> dpiScaledImageFactory = null);
    }
}
