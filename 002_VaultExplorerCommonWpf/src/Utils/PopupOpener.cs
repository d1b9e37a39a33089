/*
 * Provides static commands that open a FrameworkElement's own ContextMenu, either below the
 * element or at an absolute screen point under its bottom-left corner. The classic variants also
 * apply the dialogs theme. Bind a command with the element as its parameter. An element without a
 * context menu is ignored.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.Utils
{
    public class PopupOpener
    {
        #region Public Prop

        public static ICommand OpenMenuBottomCommand { get; } = new RelayCommand<FrameworkElement>(el => DoShowContextMenuCore(el));
        public static ICommand OpenMenuAbsolutePosCommand { get; } = new RelayCommand<FrameworkElement>(el => DoShowContextMenuCore(el, PlacementMode.AbsolutePoint));


        public static ICommand OpenClassicMenuBottomCommand { get; } = new RelayCommand<FrameworkElement>(el => DoShowContextMenuCore(el, isClassic: true));
        public static ICommand OpenClassicMenuAbsolutePosCommand { get; } = new RelayCommand<FrameworkElement>(el => DoShowContextMenuCore(el, PlacementMode.AbsolutePoint, true));

        #endregion

        private static void DoShowContextMenuCore(FrameworkElement element, PlacementMode placement = PlacementMode.Bottom, bool isClassic = false)
        {
            var contextMenu = element?.ContextMenu;

            if (contextMenu != null)
            {
                if (isClassic) contextMenu.ApplyDialogsTheme();

                // For absolute placement the offsets are screen coordinates. An element at screen
                // (100,200) whose content bounds are 20 high opens its menu at (100,220).
                if (placement == PlacementMode.Absolute || placement == PlacementMode.AbsolutePoint)
                {
                    // GetDescendantBounds measures the element's rendered content, so the bottom
                    // edge follows what is drawn rather than the layout slot.
                    Rect rect = VisualTreeHelper.GetDescendantBounds(element);
                    Point point = element.PointToScreen(rect.BottomLeft);
                    contextMenu.HorizontalOffset = point.X;
                    contextMenu.VerticalOffset = point.Y;
                }

                // Target and placement are set before IsOpen, so the menu opens in the right
                // position.
                contextMenu.PlacementTarget = element;
                contextMenu.Placement = placement;
                contextMenu.IsOpen = true;
            }
        }
    }
}
