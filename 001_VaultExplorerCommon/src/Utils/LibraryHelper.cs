/*
 * Shows a single-selection open-file dialog filtered to the given extensions and returns the
 * chosen path through an out parameter. SupportedLibraryFileExtensions lists five library
 * extensions a caller can pass in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Utils
{
    public static class LibraryHelper
    {
        #region Constants: Public

        private const string FileExtensionIntegratedLibrary = ".IntLib";
        private const string FileExtensionSchematicLibrary = ".SchLib";
        private const string FileExtensionPcbLibrary = ".PcbLib";
        private const string FileExtensionDatabaseLibrary = ".DBLib";
        private const string FileExtensionSVNDatabaseLibrary = ".SVNDBLib";

        public static readonly IReadOnlyList<string> SupportedLibraryFileExtensions = new List<string>
        {
            FileExtensionIntegratedLibrary,
            FileExtensionSchematicLibrary,
            FileExtensionPcbLibrary,
            FileExtensionDatabaseLibrary,
            FileExtensionSVNDatabaseLibrary,
        };

        #endregion

        public static bool TryToChooseLibrary(string[] fileExtensions, out string filePath)
        {
            // Every false return leaves filePath as an empty string, whether the array is empty or
            // the dialog is not confirmed.
            filePath = "";

            if (!fileExtensions.Any())
            {
                return false;
            }

            // Example: { ".SchLib", ".PcbLib" } gives "*.SchLib;*.PcbLib", which is then inserted
            // into the resource format string.
            var filter = string.Join(";",
                fileExtensions.Select(s => "*" + s));

            using var openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter = string.Format(Resources.OpenFileDialog_Filter, filter),
                FilterIndex = 1,
                RestoreDirectory = true,
            };

            // Any result other than OK counts as no choice.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            filePath = openFileDialog.FileName;

            return true;
        }
    }
}
