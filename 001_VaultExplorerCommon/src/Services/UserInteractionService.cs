/*
 * Presents dialogs and messages to the user as a shared MEF part for IUserInteractionService.
 * Folder picking works in layers. SelectFolder shows the chooser at the last chosen folder.
 * SelectFolderSafe wraps that call in InvokedWithoutPathTooLongException, then makes sure the
 * folder exists through the imported file-system service and reports failures through the
 * error-message methods. The message methods format their text with string.Format and pass it to
 * EDMS; the error variants first replace a blank format with a generic unknown-error text.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using DXP;
using Altium.Controls.Wpf.FileDialogs;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Properties;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Services
{
    [Export(typeof(IUserInteractionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class UserInteractionService : IUserInteractionService
    {
        private const bool DeepDiagnosticsOn = false; // Generate a call stack from almost every UI message. When true, please do not leave in production

        /// <summary>
        /// MEF fills this field when the shared part is composed; SelectFolderSafe depends on it.
        /// </summary>
        [Import]
        private IFileSystemService fileSystemService;

        /// <summary>
        /// Holds the start folder for the next chooser. Only a confirmed selection changes it, and
        /// every caller of this single instance shares it.
        /// </summary>
        private string lastOpenedFolder;

        public string SelectFolder(string dialogTitle, bool rethrowErrors)
        {
            string path = null;

            try
            {
                if (FolderChooserDialog.Show(dialogTitle, lastOpenedFolder, out path))
                {
                    lastOpenedFolder = path;
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                // With rethrowErrors false the error is only logged, and the method returns path
                // as the dialog call left it.
                if (rethrowErrors) throw;
            }

            return path;
        }

        public bool SelectFolderSafe(string dialogTitle, out string path)
        {
            path = string.Empty;

            string selectedPath = null;

            // Rethrowing lets a PathTooLongException reach the wrapper, which shows the
            // path-too-long message; any other exception escapes this method. A cancelled dialog
            // or a blank path returns false.
            if (!InvokedWithoutPathTooLongException(() => selectedPath = SelectFolder(dialogTitle, rethrowErrors: true), showError: true)
                || string.IsNullOrWhiteSpace(selectedPath))
            {
                return false;
            }

            // A chosen folder that does not exist is created; if that fails, the user sees the
            // error and path stays empty.
            if (!fileSystemService.DirectoryExists(selectedPath))
            {
                if (!fileSystemService.CreateDirectory(selectedPath))
                {
                    ShowErrorMessage(Resources.ErrorMsg_UnableCreateDestinationFolder, selectedPath);
                    return false;
                }
            }

            path = selectedPath;

            return true;
        }

        /// <summary>
        /// Only PathTooLongException is caught, traced and turned into false; every other exception
        /// reaches the caller.
        /// </summary>
        public bool InvokedWithoutPathTooLongException(Action action, bool showError)
        {
            try
            {
                action();
                return true;
            }
            catch (PathTooLongException ex)
            {
                Logger.Trace(ex);
                if (showError) ShowPathTooLongErrorMessage();
                return false;
            }
        }

        public void ShowErrorMessage(string textFormat, params object[] args)
        {
            EDMS.ShowError(FormatErrorMessage(textFormat, args));
        }

        public void ShowWarningMessage(string textFormat, params object[] args)
        {
            // Unlike the error methods, a null format here makes string.Format throw
            // ArgumentNullException.
            EDMS.ShowWarning(string.Format(textFormat, args));
        }

        public void ShowMessage(string textFormat, params object[] args)
        {
            EDMS.ShowMessage(string.Format(textFormat, args));
        }

        public void ShowInformationMessage(string textFormat, params object[] args)
        {
            EDMS.ShowInfo(string.Format(textFormat, args));
        }

        public void ShowInformationMessageWithCaption(string caption, string textFormat, params object[] args)
        {
            EDMS.ShowInfo(string.Format(textFormat, args), caption);
        }

        public void ShowWarningMessageWithCaption(string caption, string textFormat, params object[] args)
        {
            EDMS.ShowWarning(string.Format(textFormat, args), caption);
        }

        public void ShowErrorMessageWithCaption(string caption, string textFormat, params object[] args)
        {
            EDMS.ShowError(FormatErrorMessage(textFormat, args), caption);
        }

        public void ShowPathTooLongErrorMessage()
        {
            EDMS.ShowError(Resources.ErrorMsg_PathTooLong);
        }

        public bool ConfirmNoYes(string text, string caption = "")
        {
            // A null caption becomes an empty string before it reaches EDMS.
            return EDMS.ShowConfirmYesNo(text, caption ?? string.Empty);
        }

        public bool ConfirmNoYesWithNote(string label, string prompt, out string outputNote, int noteMaxLength)
        {
            return Dialogs.CallConfirmNoYesWithNoteEx(label, prompt, out outputNote, noteMaxLength);
        }

        /// <summary>
        /// Wait Block auto starts cursor wait at constructor, and return it to the arrow at Dispose,
        /// so while it is in the using() statement block, we have a busy cursor and prevent any other operations.
        /// This can be nested, and it does not cause flickering.
        /// </summary>
        /// <returns>Returns with the IDisposable interface to be used in using() statement.</returns>
        public IDisposable DeclareWaitBlock()
        {
            return new WaitCursorActivator();
        }

        private string FormatErrorMessage(string textFormat, params object[] args)
        {
            if (string.IsNullOrWhiteSpace(textFormat))
            {
                // A blank format is replaced with the generic unknown-error text, and the same
                // args are still applied to it.
                textFormat = Resources.Text_UnknownErrorOccured;
                Logger.DebugIf(DeepDiagnosticsOn,
                    $"{Resources.Text_UnknownErrorOccured}{Environment.NewLine}{new System.Diagnostics.StackTrace(1, true)}");
            }
            return string.Format(textFormat, args);
        }
    }
}
