/*
 * Removes the minimize and maximize buttons from a WPF window by clearing their bits in the native
 * window style.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using VaultExplorer.Common.WindowsApi;

namespace VaultExplorer.Common.Wpf.Extensions
{
    public static class WindowExtensions
    {
        private const int GwlStyle = -16;
        private const int WS_MAXIMIZEBOX = 0x10000; //maximize button
        private const int WS_MINIMIZEBOX = 0x20000; //minimize button

        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            // The handle is zero until the window's native source exists, so this call must come
            // after the window has been initialized.
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            var currentStyle = User32.GetWindowLong(hwnd, GwlStyle);

            User32.SetWindowLong(hwnd, GwlStyle, currentStyle & ~WS_MAXIMIZEBOX & ~ WS_MINIMIZEBOX);
        }
    }
}
