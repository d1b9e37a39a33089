using System.Runtime.InteropServices;
using System.Text;

namespace VaultExplorer.Common.WindowsApi
{
    /// <summary>
    /// The shlwapi path function that FileHelper calls.
    /// </summary>
    internal static class ShlwApi
    {
        /// <summary>
        /// Appends more to path with one backslash between them; path must hold 260 characters.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "PathAppendW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool PathAppend([In, Out] StringBuilder path, string more);
    }
}
