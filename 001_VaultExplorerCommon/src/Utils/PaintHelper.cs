using DXP;
using Drawing = System.Drawing;

using System;
using System.Windows.Media;

namespace VaultExplorer.Common.Utils
{
    public static class PaintHelper
    {
        /// <summary>
        /// Reverses the byte order of a hex colour: the last three two-digit groups are emitted in
        /// reverse, so "112233" becomes "332211". An 8-character value skips its first two
        /// characters; other lengths start at zero and need at least six characters.
        /// </summary>
        public static string GetRevisionStateTrueColor(string value)
        {
            var offset = 0;
            if (value.Length == 8)
            {
                offset = 2;
            }

            // For "AABBCCDD" the offset is 2, giving "DD" + "CC" + "BB" = "DDCCBB".
            return value.Substring(offset + 4, 2) + value.Substring(offset + 2, 2) + value.Substring(offset, 2);
        }

        /// <summary>
        /// Converts RevisionState HRID color in another rgb-format and returns <see cref="SolidColorBrush"/> instance. If convertion failed then returns ordinary <see cref="SolidColorBrush"/>.
        /// </summary>
        /// <param name="value">Specify <see cref="IEDM_Card.GetRevisionState"/> HRID value</param>
        /// <returns></returns>
        public static SolidColorBrush GetSolidColorBrush(string value)
        {
            var revisionColor = value.Length >= 6 ? GetRevisionStateTrueColor(value) : null;
            if (!string.IsNullOrEmpty(revisionColor))
            {
                // The WPF colour converter needs a leading '#' to read the text as hex.
                if (!revisionColor.StartsWith("#"))
                {
                    revisionColor = "#"+revisionColor;
                }
                object converted = null;
                try
                {
                    converted = ColorConverter.ConvertFromString(revisionColor);
                }
                catch (FormatException)
                {
                }
                if (converted is Color color)
                {
                    // Alpha is forced to opaque, since a six-digit value carries no alpha byte.
                    color.A = 255;
                    return new SolidColorBrush(color);
                }
            }
            // Black is the fallback when the colour text is empty or does not convert to a Color.
            return Brushes.Black;
        }

        /// <summary>
        /// Converts RevisionState HRID color in another rgb-format and returns it in #xxxxxx representation. If convertion failed then returns '#000000'.
        /// </summary>
        /// <param name="value">Specify <see cref="IEDM_Card.GetRevisionState"/> HRID value</param>
        /// <returns></returns>
        public static string GetRevisionStateTrueHtmlColor(string value)
        {
            return value.Length >= 6 ? "#" + GetRevisionStateTrueColor(value) : "#000000";
        }

        public static Drawing.Color Convert(System.Windows.Media.Color color)
        {
            return Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Windows.Media.Color Convert(Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
