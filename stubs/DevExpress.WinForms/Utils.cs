// Stand-in for the DevExpress WinForms utilities (namespace DevExpress.Utils): the image
// collection a tree list takes its node images from, and the appearance and graphics cache that
// grid custom-draw events hand to their handlers.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection
    {
        public List<Image> Images { get; } = new List<Image>();

        /// <summary>The size images are shown at; 16x16 at 96 DPI.</summary>
        public Size ImageSize { get; set; } = new Size(16, 16);
    }

    /// <summary>Drawing surface of a custom-draw event.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }
    }

    /// <summary>Colours and font of a cell.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; } = SystemColors.Window;

        public Color ForeColor { get; set; } = SystemColors.WindowText;

        public Font Font { get; set; } = SystemFonts.DefaultFont;

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            using (var brush = new SolidBrush(BackColor))
            {
                cache.Graphics.FillRectangle(brush, bounds);
            }
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, StringFormat format)
        {
            using (var brush = new SolidBrush(ForeColor))
            {
                cache.Graphics.DrawString(text, Font, brush, bounds, format);
            }
        }
    }
}
