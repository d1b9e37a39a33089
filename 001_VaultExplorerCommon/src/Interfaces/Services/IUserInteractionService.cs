/*
 * Signatures only, so each behaviour lies with the implementing class; the message methods share
 * one shape, a format text with params arguments, while the folder and confirmation methods return
 * their answer as a bool, a string or an out value.
 */
using System;

namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// Messages, confirmations, folder selection and the wait cursor.
    /// </summary>
    public interface IUserInteractionService
    {
        string SelectFolder(string dialogTitle, bool rethrowErrors);

        bool SelectFolderSafe(string dialogTitle, out string path);

        bool InvokedWithoutPathTooLongException(Action action, bool showError);

        void ShowErrorMessage(string textFormat, params object[] args);

        void ShowWarningMessage(string textFormat, params object[] args);

        void ShowMessage(string textFormat, params object[] args);

        void ShowInformationMessage(string textFormat, params object[] args);

        void ShowInformationMessageWithCaption(string caption, string textFormat, params object[] args);

        void ShowWarningMessageWithCaption(string caption, string textFormat, params object[] args);

        void ShowErrorMessageWithCaption(string caption, string textFormat, params object[] args);

        void ShowPathTooLongErrorMessage();

        /// <summary>
        /// The caption is optional and defaults to an empty string, so callers may pass the text
        /// alone.
        /// </summary>
        bool ConfirmNoYes(string text, string caption = "");

        bool ConfirmNoYesWithNote(string label, string prompt, out string outputNote, int noteMaxLength);

        IDisposable DeclareWaitBlock();
    }
}
