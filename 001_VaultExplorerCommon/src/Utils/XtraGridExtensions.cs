using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// Cell-drawing helpers for grid custom-draw events.
    /// </summary>
    public static class XtraGridExtensions
    {
        /// <summary>
        ///     Renders the image and text.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="img">The img.</param>
        /// <param name="text">The text.</param>
        /// <param name="imageLocation">The image location.</param>
        /// <param name="needResize">if set to <c>true</c> [need resize].</param>
        public static void PutImageAndText(this CustomDrawEventArgs e, Image img, string text, ImageLocation imageLocation = ImageLocation.MiddleCenter, bool needResize = true)
        {
            //Step 1: Mark as handled 
            e.Handled = true;
            //Step 2: Draw the background 
            //e.Cache is the parameter given as input 
            e.Appearance.FillRectangle(e.Cache, e.Bounds);
            // Without an image only the background and text are drawn, and the text still starts
            // one bounds-height to the right.
            if (img != null)
            {
                if (needResize)
                {
                    // Scales the image to a square of the cell height, e.g. an 18-pixel row gives
                    // 18x18. This matches the text offset below.
                    img = Helpers.ResizeImage(img, new Size(e.Bounds.Height, e.Bounds.Height));
                }
                Point imgPoint;
                if (imageLocation == ImageLocation.TopCenter)
                {
                    // Centres on both axes, rounding half up. For example, width 85 and image 18
                    // give an offset of 34.
                    imgPoint = new Point(e.Bounds.Location.X + Math.Abs((int)Math.Ceiling((e.Bounds.Width - img.Width) / new decimal(2))), e.Bounds.Location.Y + Math.Abs((int)Math.Ceiling((e.Bounds.Height - img.Height) / new decimal(2))));
                }
                else
                {
                    // Other locations sit flush left, one pixel out, and are centred vertically by
                    // integer division.
                    imgPoint = new Point(e.Bounds.Location.X - 1, (e.Bounds.Location.Y) + ((e.Bounds.Height - img.Height) / 2));
                }
                e.Graphics.DrawImage(img, imgPoint);
            }

            //Step 3: Draw the text 
            Rectangle textBounds = new Rectangle(e.Bounds.Left + 2 + e.Bounds.Height, e.Bounds.Top, e.Bounds.Width - e.Bounds.Height - 2, e.Bounds.Height);
            // Keeps the text on one line and trims it with an ellipsis when it is too long.
            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Trimming = StringTrimming.EllipsisCharacter;
            e.Appearance.DrawString(e.Cache, text, textBounds, sf);
        }
    }
}
