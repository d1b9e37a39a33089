/*
 * Extends the server form contract for a Windows Forms host, exposing the hosting form, read-only
 * visibility, active state and an activity-change event.
 */
using System;
using DXP;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IMainVaultExplorerServerWinForm : IMainVaultExplorerServerForm
    {
        FormWithHelp Form { get; }

        bool Visible { get; }

        bool IsActive { get; }

        event EventHandler ActiveChanged;
    }
}
