using System.Windows.Controls;
using DXP;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Virtual folder whose content is a WPF view; it relays notifications itself.
    /// </summary>
    public interface IWpfPluginVirtualFolder : IPluginVirtualFolder, IView, INotificationTransmiter
    {
        new UserControl ViewContent { get; }
    }
}
