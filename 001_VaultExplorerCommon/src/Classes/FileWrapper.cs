using System.IO;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Classes
{
    public sealed class FileWrapper : EdmRecordWrapper
    {
        public FileWrapper(IULB_DataFile dataFile) : base((IEDM_Record)dataFile)
        {
            Caption = GlobalVars.Client.GetDocumentCaptionFromDocumentPath(HRID);
            DocKind = GlobalVars.Client.GetDocumentKindFromDocumentPath(HRID);
            ImagePath = CommonImagesManager.GetDocumentImagePathByKind(HRID);
        }

        public override bool IsDirectory => false;

        public IULB_DataFile DataFile => EdmRecord as IULB_DataFile;

        protected override bool CopyItem(string sourcePath, string destinationPath, RewriteConfirmationManager confirmator)
        {
            var path = Path.Combine(destinationPath, HRID);
            // Prompt only when the target exists; overwrite is true only for an existing file the
            // user agreed to overwrite, and is passed to CopyFile as its overwrite flag.
            var overwrite = FileHelper.FileExists(path) && confirmator.IsRewriteConfirmed(path, IsDirectory);
            var succeed = FileHelper.CopyFile(sourcePath, path, overwrite);
            // Errors are shown only after a confirmed overwrite fails; other failures just return
            // false.
            if (!succeed && overwrite)
            {
                EDMS.ShowError("Could not copy file " + path, "");
            }
            return succeed;
        }
    }
}
