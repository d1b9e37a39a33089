using System;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Wpf.EventArguments;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IMainVaultExplorerServerForm
    {
        /// <summary>
        /// Shared key and visibility events let plugins react without knowing whether the host is
        /// WPF or WinForms.
        /// </summary>
        event EventHandler<KeyDownEventArgs> CustomKeyDown;

        event EventHandler VisibleChanged;

        /// <summary>
        /// Get the reference to the view-model that is under the hosting server-form.
        /// For IoC and plugins purposes.
        /// </summary>
        /// <returns>
        /// The reference to the model.
        /// </returns>
        IMainViewModel GetMainViewModel();
    }
}
