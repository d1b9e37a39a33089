/*
 * Contract for a plugin that hosts several views, where every method takes a string id or name to
 * pick the view. Initialize takes a vault, a breadcrumb control, an argument and an id; SetState
 * switches to another state and returns a bool, and ValidatePath checks breadcrumb input. For each
 * id the plugin supplies header and main controls, the selected items and revisions, button setup
 * and deactivation, and loads or saves user settings through an async context. OnFinishExecution
 * reports results back.
 */
using System.Drawing;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Interfaces.UI;
using System;
using System.Collections.ObjectModel;

namespace VaultExplorer.Common.Interfaces
{
    public interface IAggregatorPlugin
    {
        string ID { get; }
        int Priority { get; }
        string DisplayNameTreeNode { get; }
        string DisplayNameTab { get; }
        Bitmap ImageVirtualFolder { get; }

        event EventHandler<ResultsEventArgs> OnFinishExecution;

        void Initialize(IEDMS_Vault vault, UserControl breadcrumbControl, object arg, string id);

        bool SetState(IEDMS_Vault vault, object arg, string id);

        void ValidatePath(BreadcrumbValidationEventArgs breadcrumbValidationEventArgs, string id);

        UserControl GetHeaderControl(string id);
        UserControl GetMainControl(string id);

        IInterfaceList GetSelectedRevisions(string name);
        IULB_ItemRevision GetSelectedRevision(string name);
        IULB_Item GetSelectedItem(string name);
        IInterfaceList GetSelectedItems(string name);

        void Deactivate(string name, bool isDisabled);
        void SetupButtons(string name, ReadOnlyCollection<IButtonDescriptor> headerButtons);

        void LoadUserDefinedSettings(string name, IEDM_AsyncContext context);
        void SaveUserDefinedSettings(string name, IEDM_AsyncContext context);
    }
}
