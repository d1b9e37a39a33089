using System;
using System.Windows;
using Altium.Controls.Wpf;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Classes;

namespace VaultExplorer.Common.Wpf.Commands
{
    /// <summary>
    /// Command bound to a grid event: it turns the event arguments into the command parameter of
    /// the view the event came from (tree list or table) and passes that to the action.
    /// </summary>
    public class GridEventCommand : RelayCommand<object>
    {
        public GridEventCommand(Action<GridCommandParameterBase> execute)
            : base(parameter => execute(parameter as GridCommandParameterBase ?? CreateParameter(parameter as RoutedEventArgs)))
        {
        }

        private static GridCommandParameterBase CreateParameter(RoutedEventArgs args)
        {
            if (args == null)
            {
                return null;
            }

            var isTreeList = args.Source is TreeListView || (args.Source as GridControl)?.View is TreeListView;
            return isTreeList ? new TreeListViewCommandParameter(args) : new TableViewCommandParameter(args);
        }
    }
}
