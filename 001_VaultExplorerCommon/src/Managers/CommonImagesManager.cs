/*
 * Resolves file paths of PNG images for file types, document kinds and folder types, and keeps
 * them in an Images folder under the application's all-users data folder. A type's icon comes from
 * the shell association of an empty placeholder file with the same extension. It is converted to
 * PNG once and then reused. When the result matches the reference icon captured at construction,
 * the path instead comes from an image prepared by the EDesignData server module for the
 * document's kind. Kind- and folder-based lookups turn kinds or GUIDs into image indexes on that
 * module, which writes the images into the same folder and returns their file names.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Interop;
using VaultExplorer.Common.Entities.SDK;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System;
using DXP;
using System.Drawing;

namespace VaultExplorer.Common.Managers
{
    /// <summary>
    /// A singleton: the private constructor runs once, through Instance, and records the reference
    /// icon that IsDefaultIcon compares against.
    /// </summary>
    public class CommonImagesManager
    {
        /// <summary>
        /// Creating Instance already touches the images folder and the shell, because the
        /// constructor renders the reference icon.
        /// </summary>
        public static CommonImagesManager Instance { get; } = new CommonImagesManager();


        /// <summary>
        /// The module is looked up by name on first use and cached in designData. If it is missing
        /// or of another type, the cast yields null and the lookup is repeated on the next access.
        /// </summary>
        private static IEDesignDataInterface EDesignData => designData ?? (designData = GlobalVars.Client.GetServerModuleByName("EDesignData") as IEDesignDataInterface);

#region Static Methods

        private static IEDesignDataInterface designData;
        private static string imagesPath;

        private readonly FileInfo defaultIcon;

        private static string GetValidImagesPath()
        {
            // The folder path is computed once, but its existence is checked on every call, so a
            // folder deleted while running is recreated.
            if (string.IsNullOrEmpty(imagesPath))
            {
                imagesPath = Path.Combine(IClientHelper.GetClientAPI(GlobalVars.Client).SpecialFolder_AltiumAllUserApplicationData(), "Images");
            }
            if (!Directory.Exists(imagesPath))
            {
                Directory.CreateDirectory(imagesPath);
            }

            return imagesPath;
        }

        private static Icon GetIconForExtension(string extension)
        {
            // A zero-byte file such as "tmp.pdf" is created once per extension and kept, so the
            // shell can report the icon registered for that extension.
            var tempPath = Path.Combine(GetValidImagesPath(), "tmp" + extension);
            if (!File.Exists(tempPath))
            {
                File.Create(tempPath).Dispose();
            }
            return Icon.ExtractAssociatedIcon(tempPath);
        }

        public static Icon GetIconForFileType(string fileName)
        {
            var extension = Path.GetExtension(fileName);
            return GetIconForExtension(extension);
        }

        /// <summary>
        /// Copies the GDI icon into a WPF bitmap source at the icon's own width and height.
        /// </summary>
        public static ImageSource IconToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(
                   icon.Handle,
                   new Int32Rect(0, 0, icon.Width, icon.Height),
                   System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        public static ImageSource GetImageSourceForFileType(string fileName)
        {
            var icon = GetIconForFileType(fileName);
            return IconToImageSource(icon);
        }

        /// <summary>
        /// For "board.SchDoc" the PNG is written to "&lt;images&gt;/SchDoc.png". Once that file
        /// exists it is returned without asking the shell again, so a later change of association
        /// is not reflected until the file is removed.
        /// </summary>
        private static string GetIconImageForFileType(string file)
        {
            //Sometimes there are a problem with Icon.ExtractAssociatedIcon when it need to extract icon for Altium readme extension (.acddocument).
            // Possibly this depends on Altium version. To resolve this problem here is a pretty simple check 
            string extension = Path.GetExtension(file);
            // Path.GetExtension returns null only for a null path, and then there is no image
            // path.
            if (extension == null) 
            {
                return null;
            }
            string iconPath = Path.Combine(GetValidImagesPath(), extension.Trim('.') + ".png");
            if(File.Exists(iconPath)) 
            {
                return iconPath;
            }

            // This is reached only on a cache miss. The extracted icon is written as PNG, so later
            // calls and IsDefaultIcon read a file rather than the shell.
            Icon icon = GetIconForExtension(extension);
            using (var fileStream = File.Create(iconPath))
            {
                icon.ToBitmap().Save(fileStream, ImageFormat.Png);
            }
            return iconPath;
        }

        /// <summary>
        /// Files are compared by byte length only: any PNG exactly as long as the reference counts
        /// as the generic icon, and so does a null path.
        /// </summary>
        private static bool IsDefaultIcon(string iconPath)
        {
            return iconPath == null || new FileInfo(iconPath).Length == Instance.defaultIcon.Length;
        }
#endregion

        /// <summary>
        /// Asks the module for the image of the single kind derived from the document path; First
        /// throws if the module returns no image.
        /// </summary>
        private static string GetIconPathFromAD(string file)
        {
            return Instance.GetDocumentKindsWithImagePaths(new[]{GlobalVars.Client.GetDocumentKindFromDocumentPath(file)}).First().Value;
        }

        /// <summary>
        /// This function gets the icon path by kind of file.
        /// If custom extension was associated - it will properly believe to P-CAD symbols/footprints/altiuminclude/etc
        /// </summary>
        /// <param name="file"></param>
        public static string GetDocumentImagePathByKind(string file)
        {
            // The shell icon is tried first, and the document kind is used only when that icon is
            // the generic one, so extensions with their own registered icon keep it.
            var iconPath = GetIconImageForFileType(file);
            if (!IsDefaultIcon(iconPath))
            {
                return iconPath;
            }

            return GetIconPathFromAD(file);
        }

        public static string GetFolderImagePathByGuid(string guid)
        {
            var folderType = new ADWideStrings();
            folderType.Add(guid);
            // This uses GlobalVars.EDesignData rather than the cached property. The GUID is
            // wrapped in a one-element list, the first prepared image path is returned, and First
            // throws when there is none.
            var indexes = GlobalVars.EDesignData.GetImageIndexesForFolderType(folderType);
            return Instance.GetImagesByIndexesCore(indexes).First();
        }

        private CommonImagesManager()
        {
            // A name with no extension yields the shell's generic icon, saved like any other type.
            // Its file length becomes the reference for IsDefaultIcon.
            defaultIcon = new FileInfo(GetIconImageForFileType(string.Empty));
        }
        
        /// <summary>
        /// Gets images paths for given list of documentHrids
        /// </summary>
        /// <param name="hridList">List of documetns hrids</param>
        /// <returns>Dictionary with Key DocumentKind, Value imagePath</returns>
        public IDictionary<string, string> GetImagesByDocumentHrid(IList<string> hridList)
        {
            // Distinct matters here, because GetImagesByDocumentKinds builds a dictionary keyed by
            // kind.
            var documentKinds = hridList
                .Select(hrid => GlobalVars.Client.GetDocumentKindFromDocumentFileName(hrid, true))
                .Distinct()
                .ToList();

            return GetImagesByDocumentKinds(documentKinds);
        }

        /// <summary>
        /// Callers must pass distinct kinds, since ToDictionary throws on a repeated key.
        /// </summary>
        public IDictionary<string, string> GetImagesByDocumentKinds(IList<string> documentKinds)
        {
            return GetDocumentKindsWithImagePaths(documentKinds)
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public IEnumerable<KeyValuePair<string, string>> GetDocumentKindsWithImagePaths(IList<string> documentKinds)
        {
            var indexes = GetImageIndexesForDocumentKind(documentKinds);
            var images = GetImagesByIndexes(indexes);
            // Kinds and paths are paired by position, so this relies on the module returning one
            // image per kind in input order. If fewer paths come back, the trailing kinds are
            // dropped.
            return documentKinds.Zip(images, (kind, imagePath) => new KeyValuePair<string, string>(kind, imagePath));
        }

        public IIntegers GetImageIndexesForDocumentKind(IList<string> documentKinds)
        {
            // Copies the kinds into the SDK string list in order, so positions match between the
            // request and the response.
            var args = documentKinds.Aggregate(new ADWideStrings(), (kindsArg, kind) =>
            {
                kindsArg.Add(kind);
                return kindsArg;
            });

            return EDesignData.GetImageIndexesForDocumentKind(args);
        }

        private IEnumerable<string> GetImagesByIndexesEnumerable(IIntegers indexes)
        {
            return GetImagesByIndexesCore(indexes);
        }

        /// <summary>
        /// Returns null when the module prepares no image for the index.
        /// </summary>
        public string GetImagePathByIndex(int index)
        {
            IIntegers indexes = new IntegersDXP();
            indexes.Add(index);
            return GetImagesByIndexesEnumerable(indexes).FirstOrDefault();
        }

        public IList<string> GetImagesByIndexes(IIntegers indexes)
        {
            return GetImagesByIndexesEnumerable(indexes).ToList();
        }

        private IEnumerable<string> GetImagesByIndexesCore(IIntegers indexes)
        {
            string imagesFolder = GetValidImagesPath();
            var imageFileNames = EDesignData.GetPreparedImages(imagesFolder, indexes);
            // GetPreparedImages runs when this method is called, but paths are joined lazily, each
            // time the result is enumerated. The returned names are relative to the images folder.
            return Enumerable.Range(0, imageFileNames.GetCount()).Select(i => Path.Combine(imagesFolder, imageFileNames.GetItem(i)));
        }
    }
}
