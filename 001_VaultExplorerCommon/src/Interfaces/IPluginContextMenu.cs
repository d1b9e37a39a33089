/*
 * Context menu plugin with a menu type and a priority. It can be initialized, shown at x and y
 * with the selected arguments, and hidden. Commands are reported through OnContextMenuClick or run
 * directly through TriggerAction.
 */
using System;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Interfaces
{
    public interface IPluginContextMenu
    {
        Enums.CMenuTypes Type { get; }
        int Priority { get; }

        event EventHandler<ContextMenuEventArg> OnContextMenuClick;
        void TriggerAction(string commandName, object selectedArguments);

        void Initialize();
        void Show(int x, int y, Object selectedArguments);
        void Hide();
    }
}
