using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// Discovers and serves the loaded plug-ins by kind.
    /// </summary>
    public interface IPluginsManager
    {
        IEnumerable<IFolderViewPlugin> FolderViewPlugin { get; }
        IEnumerable<IAggregatorPlugin> PluginsAggregators { get; }
        IEnumerable<IPluginVirtualFolder> PluginsVirtualFolders { get; }

        /// <summary>
        /// Returns revision aspects matching the content type GUID for a named window.
        /// </summary>
        IEnumerable<AspectViewInfo> GetRevisionAspectsDelphi(string contentTypeGuid, string name);
        /// <summary>
        /// Returns folder aspects matching the folder type GUID for a named window.
        /// </summary>
        IEnumerable<FolderAspectViewInfo> GetFolderAspectsDelphi(string folderTypeGuid, string windowName);

        /// <summary>
        /// Refreshes the plugin manager by discovering new plugins if any are available.
        /// This method may be called before any other methods (depending on the call sequence by whatever generated
        /// the vault view we are being asked to refresh) so it needs to be robust in case nothing has been setup yet.
        /// </summary>
        void Refresh();
    }
}
