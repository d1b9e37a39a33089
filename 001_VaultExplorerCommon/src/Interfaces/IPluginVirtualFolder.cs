/*
 * Virtual folder shown in the tree. It supplies names and bitmaps for both the tree node and the
 * detailed view, a visibility flag, ordering through DisplayPriority and DisplayFirst, and
 * read-only header buttons. Initialize and SetState take a vault and an argument, while Execute,
 * Refresh and ShowCreateForm act on the folder. MainControl hosts its interface, and OnUpdate
 * reports changes back.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.DynamicButtons;

namespace VaultExplorer.Common.Interfaces
{
    public interface IPluginVirtualFolder
    {
        string ID { get; }
        string DisplayNameTreeNode { get; }
        Bitmap ImageTreeNode { get; }

        string DisplayNameDetailedView { get; }
        string DescriptionDetailedView { get; }
        Bitmap ImageDetailedView { get; }

        bool IsVisible { get; }

        int DisplayPriority { get; }
        bool DisplayFirst { get; }

        ReadOnlyCollection<IButtonDescriptor> HeaderButtons { get; }

        event EventHandler<VirtualFolderUpdateEventArgs> OnUpdate;
        
        void Initialize(IEDMS_Vault vault, object arg);
        void SetState(IEDMS_Vault vault, object arg);

        void Execute(object arg);

        UserControl MainControl { get; }

        void ShowCreateForm(object sender = null);

        void Refresh();
    }
}
