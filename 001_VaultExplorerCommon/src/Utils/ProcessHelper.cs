using System;
using System.Diagnostics;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Utils
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Opens a program, document, folder or URL through the shell. Returns the started process,
        /// or null when the shell reused one or the start failed; a failure is logged, not thrown.
        /// </summary>
        public static Process SafeStartProcess(string fileName, string arguments = null)
        {
            try
            {
                return Process.Start(fileName, arguments);
            }
            catch (Exception ex)
            {
                Logger.Debug(ex, "SafeStartProcess: " + fileName);
                return null;
            }
        }
    }
}
