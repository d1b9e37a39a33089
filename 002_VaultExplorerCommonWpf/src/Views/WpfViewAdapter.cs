/*
 * Adapts a WPF user control to IView by exposing the control given to the constructor, unchanged,
 * as ViewContent.
 */
using System.Windows.Controls;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Wpf.Views
{
    public class WpfViewAdapter : IView
    {
        private readonly UserControl realControl;

        public WpfViewAdapter(UserControl control)
        {
            this.realControl = control;
        }

        public object ViewContent
        {
            get
            {
                return realControl;
            }
        }
    }
}
