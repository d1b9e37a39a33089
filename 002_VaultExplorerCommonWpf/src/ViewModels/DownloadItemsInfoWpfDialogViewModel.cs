/*
 * Builds the text and target folder for a dialog shown after revision documents are downloaded.
 * The constructor splits the given folder path into two parts: its parent, which the explore
 * command later opens through the imported file-system service, and its last segment, which is
 * formatted into the label message. The notAll flag picks the message variant saying only some
 * documents were downloaded. The icon falls back to the system information icon.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Properties;
using VaultExplorer.Common.Wpf.Utils;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    internal class DownloadItemsInfoWpfDialogViewModel : Altium.Controls.Wpf.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Set by composition rather than by the constructor, so DoExploreCommand relies on the
        /// import having been satisfied before the command runs.
        /// </summary>
        [Import]
        private IFileSystemService fileSystemService;

        private string exploreFolder;
        public DownloadItemsInfoWpfDialogViewModel(string documentsVersionFolder, bool notAll=false)
        {
            string msgFormat = notAll ? Resources.InfoMsg_SomeRevisionDocumentsHaveBeenSuccessfullyDownloadedFormat :
                Resources.InfoMsg_RevisionDocumentsHaveBeenSuccessfullyDownloadedFormat;
            try
            {
                this.exploreFolder = System.IO.Path.GetDirectoryName(documentsVersionFolder);
                this.downloadedDocumentsLabel = string.Format(msgFormat, System.IO.Path.GetFileName(documentsVersionFolder));
            }
            catch (System.IO.PathTooLongException ex)
            {
                Logger.Debug(ex);
                // When the framework rejects the path as too long, the parent and the name are
                // split by hand at the last separator of either kind. For example, "C:\a\b\Rev3"
                // gives the parent "C:\a\b" and the label name "Rev3".
                var idx = documentsVersionFolder.LastIndexOfAny(new [] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar});
                // A separator only at index 0, or none at all, leaves no usable parent.
                if (idx <= 0) throw;

                this.exploreFolder = documentsVersionFolder.Substring(0, idx);
                this.downloadedDocumentsLabel = string.Format(msgFormat, documentsVersionFolder.Substring(idx + 1));
            }
            this.ExploreCommand = new Altium.Controls.Wpf.RelayCommand<object>(this.DoExploreCommand);
        }

        private string downloadedDocumentsLabel;
        public string DocumentsDownloadedLabel
        {
            get { return this.downloadedDocumentsLabel; }
            set { this.Set(ref this.downloadedDocumentsLabel, value, nameof(this.DocumentsDownloadedLabel)); }
        }

        private System.Windows.Media.Imaging.BitmapImage iconImage;

        public System.Windows.Media.Imaging.BitmapImage IconImage
        {
            // Converted on first read and cached, so a value set earlier is returned as it is.
            get { return this.iconImage ?? (this.iconImage = WpfIcons.ConvertToWfpImage(SystemIcons.Information.ToBitmap())); }
            set { this.Set(ref this.iconImage, value, nameof(this.IconImage)); }
        }

        public System.Windows.Input.ICommand ExploreCommand { get; private set; }

        public void DoExploreCommand(object args)
        {
            fileSystemService.OpenFileOrFolder(this.exploreFolder);
        }
    }
}
