using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace VaultExplorer.Common.Utils
{
    public static class ImageCollectionExtensions
    {
        /// <summary>
        /// Scales the collection's image size from 96 DPI to the DPI of the control's display.
        /// </summary>
        public static void ApplyDpiScaling(this ImageCollection images, Control control)
        {
            using (var graphics = control.CreateGraphics())
            {
                images.ImageSize = new Size((int)(images.ImageSize.Width * graphics.DpiX / 96), (int)(images.ImageSize.Height * graphics.DpiY / 96));
            }
        }
    }
}
