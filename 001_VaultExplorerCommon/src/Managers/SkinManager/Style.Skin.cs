using System.Windows.Forms;

namespace VaultExplorer.Common
{
    public static partial class Style
    {
        /// <summary>
        /// Gives a control tree the current skin colours: forms take the active form colour, user
        /// controls the control and text colours. Every control in the tree is also watched, so
        /// children added later get the skin as they arrive.
        /// </summary>
        public static void ApplySkin(Control control)
        {
            if (control is Form)
            {
                control.BackColor = FormActiveColor;
            }
            else if (control is UserControl)
            {
                control.BackColor = DefaultControlColor;
                control.ForeColor = DefaultTextColor;
            }

            // Removed first, so applying the skin twice does not subscribe twice.
            control.ControlAdded -= ApplySkinToNewChild;
            control.ControlAdded += ApplySkinToNewChild;

            foreach (Control child in control.Controls)
            {
                ApplySkin(child);
            }
        }
    }
}
