// Stand-in for the DevExpress WinForms grid types that the project names: the arguments of a
// custom-draw event (DevExpress.XtraGrid.Views.Base) and the image location enum
// (DevExpress.XtraEditors). The other namespaces are named by using lines only; a type in each
// makes them exist.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomDrawEventArgs : System.EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        /// <summary>Set by a handler that has drawn the cell itself.</summary>
        public bool Handled { get; set; }

        public Rectangle Bounds { get; }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public AppearanceObject Appearance { get; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        TopCenter,
        MiddleCenter,
    }
}

namespace DevExpress.Utils.Text { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Grid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo { internal static class NamespaceMarker { } }
