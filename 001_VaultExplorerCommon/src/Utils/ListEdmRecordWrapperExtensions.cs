/*
 * Fills a list of EdmRecordWrapper objects from a data-folder result by walking the folder tree
 * recursively. A folder whose HRID is not a GUID becomes a FolderWrapper, and its Children hold
 * its contents. A GUID-named folder instead adds its contents straight into the current list. Each
 * file and folder gets a Location path built from the HRIDs above it.
 */
using DXP;
using System;
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Utils
{
    public static class ListEdmRecordWrapperExtensions
    {
        #region Methods: Public

        public static void LoadFromFolderResult(this IList<EdmRecordWrapper> outputItems, IULB_DataFoldersResult dataFolderResult, TULB_ReleasedFileType fileType)
        {
            if (dataFolderResult is null || outputItems is null)
            {
                return;
            }

            // Only this entry point clears the list, so repeated calls replace its contents; the
            // lower methods only add.
            outputItems.Clear();

            var typeName = Helpers.ULB_ReleasedFileTypeToString(fileType);

            // Only top-level folders whose HRID equals the file type's string are loaded, each
            // starting from an empty location.
            foreach (var item in dataFolderResult.AsEnumerable().Where(item => item.GetHRID() == typeName))
            {
                outputItems.LoadFromFolder(item, string.Empty);
            }            
        }

        public static void LoadFromFolder(this IList<EdmRecordWrapper> outputItems, IULB_DataFolder dataFolder, string location)
        {
            if (dataFolder is null || outputItems is null)
            {
                return;
            }

            // Example: location "" and HRID "Parts" give "Parts\"; a child "Res" then gives
            // "Parts\Res\". GUID-named folders add their HRID to the path as well.
            location = $"{location}{dataFolder.GetHRID()}\\";

            foreach (var subItem in Enumerable.Range(0, dataFolder.GetFolderCount()).Select(i => dataFolder.GetFolder(i)))
            {
                if (!Helpers.IsGuid(subItem.GetHRID()))
                {
                    var subFolder = new FolderWrapper(subItem);
                    outputItems.Add(subFolder);
                    subFolder.Location = location;
                    // Children load with the parent's path, and the recursive call then appends
                    // this folder's own HRID.
                    subFolder.Children.LoadFromFolder(subItem, subFolder.Location);
                }
                else
                {
                    outputItems.LoadFromFolder(subItem, location);
                }
            }

            // This folder's files are added after the entries from all of its subfolders.
            outputItems.LoadFiles(dataFolder, location);
        }

        public static void LoadFiles(this IList<EdmRecordWrapper> outputItems, IULB_DataFolder dataFolder, string location)
        {
            if (dataFolder is null || outputItems is null)
            {
                return;
            }

            foreach (var file in Enumerable.Range(0, dataFolder.GetFileCount()).Select(i => new FileWrapper(dataFolder.GetFile(i))))
            {
                file.Location = location;
                outputItems.Add(file);
            }
        }

        #endregion
    }
}
