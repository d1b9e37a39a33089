/*
 * Declares the Win32 calls that read and write a 32-bit window value chosen by index, as used for
 * read-modify-write updates.
 */
using System;
using System.Runtime.InteropServices;

namespace VaultExplorer.Common.WindowsApi
{
    /// <summary>
    /// user32.dll functions used on WPF window handles.
    /// </summary>
    internal static class User32
    {
        /// <summary>
        /// Returns zero on failure; SetLastError lets Marshal.GetLastWin32Error report why.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Returns the previous value.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
