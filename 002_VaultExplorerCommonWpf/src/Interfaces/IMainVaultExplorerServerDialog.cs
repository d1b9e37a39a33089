/*
 * Extends the server form contract with window-like members: a modal ShowDialog returning a
 * nullable bool, position and size, title, visibility, a read-only compact-mode flag and a
 * settable modal result.
 */
using System;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IMainVaultExplorerServerDialog : IMainVaultExplorerServerForm
    {
        Nullable<bool> ShowDialog();

        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        string Title { get; set; }

        bool Visible { get; set; }

        bool IsCompactMode { get; }

        bool ModalResult { get; set; }
    }
}
