using System.Runtime.InteropServices;

namespace VaultExplorer.Common.Utils
{
    public static class MarshalExtension
    {
        #region Methods: Public

        /// <summary>
        /// Null entries and objects that are not COM objects are skipped. The rest are released
        /// in argument order, each once per occurrence in the array.
        /// </summary>
        public static void ReleaseComObjectsForward(params object[] comObjects)
        {
            for (var i = 0; i < comObjects.Length; i++)
            {
                if (comObjects[i] != null && Marshal.IsComObject(comObjects[i]))
                {
                    Marshal.ReleaseComObject(comObjects[i]);
                }
            }
        }

        #endregion
    }
}
