using System.Runtime.InteropServices;

namespace VaultExplorer.Common.Utils
{
    public static class MarshalExtension
    {
        #region Methods: Public

        /// <summary>
        /// Null entries are skipped. The rest are released in argument order, each once per
        /// occurrence in the array.
        /// </summary>
        public static void ReleaseComObjectsForward(params object[] comObjects)
        {
            for (var i = 0; i < comObjects.Length; i++)
            {
                if (comObjects[i] != null)
                {
                    Marshal.ReleaseComObject(comObjects[i]);
                }
            }
        }

        #endregion
    }
}
