/*
 * Renders icons from SVG bytes in the assembly's resources using the Svg library, turning folder
 * types and content types into resource names first. A type becomes a resource name by replacing
 * hyphens with underscores and adding a leading underscore when it starts with a digit. The two
 * 16x16 getters each keep their own dictionary and store only non-null images, so a name with no
 * resource is looked up again on every call. The NotCached methods render afresh on each call and
 * also accept resources stored as Bitmap.
 */
using Svg;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Resources;
using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Utils
{
    public static class Icons
    {
        #region Fields & Cache

        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));
        /// <summary>
        /// Keyed by the mapped resource name. The same Image instance goes to every later caller,
        /// so callers share it rather than own it.
        /// </summary>
        private static readonly Dictionary<string, Image> folderSmallIconCache = new Dictionary<string, Image>();
        private static readonly Dictionary<string, Image> contentTypeIcon16x16Cache = new Dictionary<string, Image>();

        #endregion Fields & Cache

        #region Methods: Public

        public static Image GetSmallFolderIcon(string folderType)
        {
            if (string.IsNullOrEmpty(folderType))
            {
                // A null or empty type falls back to a fixed GUID-style folder type. Mapping it
                // again on the next line leaves it unchanged, because the mapped name has no
                // hyphens and starts with an underscore.
                folderType = GetResourceName("28E8A24F-56A4-4384-93B1-BEC0FB2687AD");
            }

            var iconName = GetResourceName(folderType);

            if (folderSmallIconCache.TryGetValue(iconName, out var image) && image != null)
            {
                return image;
            }

            image = GetNamedIcon(iconName, 16, 16);

            if (image == null)
            {
                // When the requested name has no resource, the default folder icon is drawn and
                // cached under the requested name, so later calls for that type skip the lookup.
                image = GetNamedIcon(GetResourceName("28E8A24F-56A4-4384-93B1-BEC0FB2687AD"), 16, 16);
            }

            if (image is not null)
            {
                folderSmallIconCache.Add(iconName, image);
            }

            return image;
        }

        public static Image GetContentTypeIcon16x16(string contentType)
        {
            var iconName = GetContentTypeIconResourceName(contentType);

            if (contentTypeIcon16x16Cache.TryGetValue(iconName, out var image) && image != null)
            {
                return image;
            }

            image = GetNamedIcon(iconName, 16, 16);

            if (image is not null)
            {
                contentTypeIcon16x16Cache.Add(iconName, image);
                return image;
            }

            return null;
        }

        /// <summary>
        /// Returns vector icon based by the given parameters.
        /// </summary>
        public static Bitmap GetNamedIcon(string name, int width, int height)
        {
            // Only byte-array resources are handled here, through a direct cast, unlike
            // GetNamedIconNotCached, which also accepts a Bitmap.
            var bytes = (byte[])resourceManager.GetObject(name);
            if (bytes is null)
            {
                return null;
            }

            using var stream = new MemoryStream(bytes);
            var svg = SvgDocument.Open<SvgDocument>(stream);
            return svg.Draw(width, height);
        }

        public static Bitmap GetContentTypeIconNotCached(string contentType, Size sizeInPixels)
        {
            return GetNamedIconNotCached(GetContentTypeIconResourceName(contentType), sizeInPixels);
        }

        public static Bitmap GetNamedIconNotCached(string name, Size sizeInPixels)
        {
            var resource = resourceManager.GetObject(name);

            // A Bitmap resource is returned as stored, and sizeInPixels is ignored.
            if (resource is Bitmap bitmap)
            {
                return bitmap;
            }

            if (resource is not byte[] bytes)
            {
                return null;
            }

            using var stream = new MemoryStream(bytes);
            var svg = SvgDocument.Open<SvgDocument>(stream);

            svg.Width = new SvgUnit(SvgUnitType.Pixel, sizeInPixels.Width);
            svg.Height = new SvgUnit(SvgUnitType.Pixel, sizeInPixels.Height);

            return svg.Draw(sizeInPixels.Width, sizeInPixels.Height);
        }

        #endregion

        #region Methods: Private

        private static string GetResourceName(string elementType)
        {
            var iconName = elementType.Replace("-", "_");

            // Example: "3f-a1" becomes "3f_a1" and then "_3f_a1", while "ab-c" becomes just
            // "ab_c". The first character is read without a length check, so both callers pass
            // only non-empty text.
            if (char.IsNumber(iconName[0]))
            {
                iconName = "_" + iconName;
            }

            return iconName;
        }

        private static string GetContentTypeIconResourceName(string contentType)
        {
            // Null or empty content types map to the "UnknownItemType" resource name.
            return string.IsNullOrEmpty(contentType)
                ? "UnknownItemType"
                : GetResourceName(contentType);
        }

        #endregion
    }
}
