using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// A folder aspect view given by the host, with the plug-in that describes it; the folder
    /// counterpart of AspectViewInfo.
    /// </summary>
    public class FolderAspectViewInfo
    {
        public IPluginDescriptor PluginDescriptor { get; }

        public DXP.IFolderAspectView FolderAspectView { get; }

        public FolderAspectViewInfo(IPluginDescriptor pluginDescriptor, DXP.IFolderAspectView folderAspectView)
        {
            PluginDescriptor = pluginDescriptor;
            FolderAspectView = folderAspectView;
        }
    }
}
