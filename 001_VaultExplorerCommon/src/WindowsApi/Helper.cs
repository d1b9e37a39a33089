/*
 * Win32 interop helpers: the invalid-handle sentinel and a hex formatter for the last error code.
 */
using System;
using System.Runtime.InteropServices;

namespace VaultExplorer.Common.WindowsApi
{
    internal static class Helper
    {
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        public static string FormatLastErrorCodeInHex()
        {
            // Writes uppercase hex without padding, so error 5 gives "ErrorCode: 0x5".
            return $@"ErrorCode: 0x{Marshal.GetLastWin32Error().ToString("X")}";
        }
    }
}
