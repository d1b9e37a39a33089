/*
 * Holds the process-wide colors, pens, brushes and fonts used for drawing, plus helpers that paint
 * a border and reset controls to system colors. The static constructor sets light, system-based
 * defaults, creates the fonts and the centered message format once, then builds pens and brushes
 * from the current colors through CreatePrimitives. Init(skinName) records the skin, overrides
 * three colors and rebuilds the primitives, so a Pen or Brush read before that call is disposed
 * afterwards and must be read again.
 */
using System.Drawing;

namespace VaultExplorer.Common
{
    public static partial class Style
    {
        public static string SkinName { get; private set; }
        public static void Init()
        {
        }
        /// <summary>
        /// Colors must be assigned before CreatePrimitives because each pen and brush takes its
        /// color when it is created. Of the three colors set here, only FocusedColor feeds a
        /// primitive (FocusedPen), and SkinName decides the GridFocusPen color.
        /// </summary>
        public static void Init(string skinName)
        {
            SkinName = skinName;
            ScrollBackgroundColor = Color.FromArgb(73, 73, 73);
            DarkBorderColor = Color.FromArgb(49, 49, 49);
            FocusedColor = Color.FromArgb(176, 209, 255);

            CreatePrimitives();
        }

        /// <summary>
        /// Walks the whole control tree depth-first. Only UserControl instances get their back and
        /// fore colors reset; other controls are visited just to reach their children.
        /// </summary>
        public static void ApplyDefaultStyle(System.Windows.Forms.Control control)
        {
            if (control is System.Windows.Forms.UserControl)
            {
                (control as System.Windows.Forms.UserControl).BackColor = System.Drawing.SystemColors.Control;
                (control as System.Windows.Forms.UserControl).ForeColor = System.Drawing.SystemColors.ControlText;
            }
            foreach (var child in control.Controls)
            {
                if (child is System.Windows.Forms.Control)
                {
                    ApplyDefaultStyle(child as System.Windows.Forms.Control);
                }
            }
        }

        public static Pen DefaultBorderPen { get; private set; }
        public static Brush DefaultControlBrush { get; private set; }
        public static Color DefaultBorderColor { get; private set; }
        public static Color DarkBorderColor { get; private set; }
        public const string DarkSkinName = "Altium Dark";
        public static Color DisabledTextColor { get; private set; }
        public static Color DefaultTextColor { get; private set; }
        public static Color HighlightTextColor { get; private set; }
        public static Color VaultExplorerButtonColor { get; private set; }
        public static Brush DefaultTextBrush { get; private set; }
        public static Brush HighlightTextBrush { get; private set; }
        public static Brush MenuHighlightBrush { get; private set; }
        public static Brush DisabledTextBrush { get; private set; }
        public static Font MessageFont { get; private set; }
        public static Font VaultExplorerButtonFont { get; private set; }
        public static StringFormat MessageFormat { get; private set; }
        public static Pen GridLinePen { get; private set; }
        public static Brush GridHeaderBrush { get; private set; }
        public static Pen GridFocusPen { get; private set; }
        public static Color DefaultControlColor { get; private set; }
        public static Color FocusedColor { get; private set; }
        public static Pen FocusedPen { get; private set; }
        /// <summary>
        /// These three colors have public setters, but no pen or brush is built from them, so
        /// assigning them needs no rebuild.
        /// </summary>
        public static Color FormActiveColor { get; set; }
        public static Color FormInactiveColor { get; set; }
        public static Color ScrollBackgroundColor { get; set; }

        /// <summary>
        /// Runs before any member is first used, so SkinName is still null here and GridFocusPen
        /// starts out orange.
        /// </summary>
        static Style()
        {
            DefaultTextColor = SystemColors.WindowText;
            DefaultBorderColor = SystemColors.ControlDark;
            HighlightTextColor = Color.FromArgb(80, 80, 80);
            VaultExplorerButtonColor = Color.FromArgb(245, 245, 245);
            DefaultControlColor = SystemColors.Control;
            DisabledTextColor = Color.Silver;
            DarkBorderColor = SystemColors.ControlDark;
            FocusedColor = Color.Transparent;
            FormActiveColor = SystemColors.Control;
            FormInactiveColor = SystemColors.Control;
            ScrollBackgroundColor = SystemColors.Control;

            MessageFont = new Font("Verdana", 12, FontStyle.Regular);
            VaultExplorerButtonFont = new Font("Verdana", 10, FontStyle.Regular);
            MessageFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

            CreatePrimitives();
        }

        /// <summary>
        /// Disposes each existing primitive before replacing it, so repeated Init calls don't pile
        /// up GDI objects. On the first call, from the static constructor, every property is null
        /// and the ?. skips disposal. MenuHighlightBrush uses a fixed color that no property
        /// controls.
        /// </summary>
        private static void CreatePrimitives()
        {
            DefaultBorderPen?.Dispose();
            DefaultBorderPen = new Pen(DefaultBorderColor, 1);

            DefaultTextBrush?.Dispose();
            DefaultTextBrush = new SolidBrush(DefaultTextColor);

            HighlightTextBrush?.Dispose();
            HighlightTextBrush = new SolidBrush(HighlightTextColor);

            GridFocusPen?.Dispose();
            // The dotted focus pen is white when SkinName equals DarkSkinName and orange
            // otherwise.
            GridFocusPen = new Pen(SkinName == DarkSkinName ? Color.White : Color.Orange, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };

            DisabledTextBrush?.Dispose();
            DisabledTextBrush = new SolidBrush(DisabledTextColor);
            FocusedPen?.Dispose();
            FocusedPen = new Pen(FocusedColor);

            DefaultControlBrush?.Dispose();
            DefaultControlBrush = new SolidBrush(DefaultControlColor);

            MenuHighlightBrush?.Dispose();
            MenuHighlightBrush = new SolidBrush(Color.FromArgb(97, 130, 163));
        }

        /// <summary>
        /// Has the handler shape of Control.ControlAdded and passes the added control to ApplySkin.
        /// </summary>
        private static void ApplySkinToNewChild(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            ApplySkin(e.Control);
        }
        public static void ApplyToControls(System.Windows.Forms.Control controlsOwner)
        {

        }

        /// <summary>
        /// Paint handler; a sender that is not a Control gets no border.
        /// </summary>
        public static void DrawGrayBorder(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (sender is System.Windows.Forms.Control)
            {
                Rectangle rect = (sender as System.Windows.Forms.Control).ClientRectangle;
                // Shrinking by one pixel keeps the right and bottom edges inside the client area,
                // because DrawRectangle with a 1-pixel pen covers width+1 by height+1 pixels: a
                // 100x50 control gets edges at x 0 and 99 and at y 0 and 49.
                Rectangle newRect = new Rectangle(0, 0, rect.Width - 1, rect.Height - 1);
                e.Graphics.DrawRectangle(DefaultBorderPen, newRect);
            }
        }
    }
}
