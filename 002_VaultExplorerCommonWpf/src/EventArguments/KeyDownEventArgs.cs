/*
 * Carries a key press from either WPF or Windows Forms as one WPF Key plus a Control flag.
 */
using System;
using System.Windows.Input;
using WFormsKeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace VaultExplorer.Common.Wpf.EventArguments
{
    public class KeyDownEventArgs : EventArgs
    {
        private KeyDownEventArgs(Key key, bool isControl)
        {
            Key = key;
            IsControl = isControl;
        }

        /// <summary>
        /// True only when Control is the sole modifier, so Ctrl+Shift gives false here, while the
        /// Windows Forms path reports true.
        /// </summary>
        public KeyDownEventArgs(KeyEventArgs args) 
            : this(args.Key, args.KeyboardDevice.Modifiers == ModifierKeys.Control)
        {
        }

        public KeyDownEventArgs(WFormsKeyEventArgs args)
            : this(KeyInterop.KeyFromVirtualKey((int)args.KeyCode), args.Control)
        {
        }

        public Key Key { get; }

        public bool IsControl { get; }
    }
}
