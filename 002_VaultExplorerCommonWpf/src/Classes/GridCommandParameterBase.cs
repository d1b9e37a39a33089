using System.Windows;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// Parameter of the grid event commands: the routed event that raised the command.
    /// </summary>
    public abstract class GridCommandParameterBase
    {
        protected GridCommandParameterBase(RoutedEventArgs args) => Args = args;

        public RoutedEventArgs Args { get; }
    }

    /// <summary>
    /// Grid command parameter with the pointer position and what lies under it.
    /// </summary>
    public abstract class GridViewCommandParameter : GridCommandParameterBase
    {
        protected GridViewCommandParameter(RoutedEventArgs args) : base(args)
        {
        }

        /// <summary>Pointer position relative to the view.</summary>
        public Point? ClientPosition { get; protected set; }

        /// <summary>Pointer position in screen coordinates.</summary>
        public Point? ScreenPosition { get; protected set; }

        public bool InColumnHeader { get; protected set; }

        public bool InColumnPanel { get; protected set; }

        public bool InFilterPanel { get; protected set; }

        public bool InGroupPanel { get; protected set; }

        public bool InGroupColumn { get; protected set; }

        public bool IsDataArea { get; protected set; }

        public bool InRow { get; protected set; }

        public bool InRowCell { get; protected set; }

        public string HitColumnFieldName { get; protected set; }

        public object HitItem { get; protected set; }
    }
}
