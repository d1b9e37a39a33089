using DXP;
using System.Collections.Generic;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// Metadata describing a plug-in, the content and folder types it applies to, and where it is
    /// loaded from.
    /// </summary>
    public interface IPluginDescriptor
    {
        string GUID { get; }
        string DisplayName { get; }
        string Description { get; }

        bool IsPreview { get; }
        string ImageFileName { get; }
        string ImageFullPath { get; }


        /// <summary>
        /// Content types and folder types decide which items and folders the plug-in applies to.
        /// </summary>
        List<string> ContentTypes { get; }
        List<string> FolderTypes { get; }
        string LocationFolder { get; }
        string DllPath { get; }
        /// <summary>
        /// A flag to indicate whether a refresh of the current vault view is needed, because the plugin
        /// has made a change that may affect the result of the query that was executed to populate the
        /// vault view.
        /// </summary>
        bool IsRefreshNeeded { get; set; }
    }
}
