/*
 * Folder properties dialog. Initialize takes the event arguments, and Show, with or without an
 * owner window, returns an int.
 */
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Interfaces
{
    public interface IPluginFolderProperties
    {
        IULB_Folder CurrentFolder { get; }
        void Initialize(VaultPropertiesEventArgs args);

        int Show();
        int Show(IWin32Window owner);
    }
}
