/*
 * A plugin that supplies a folder aspect view.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IPluginFolderView : IPlugin
    {
        IFolderAspectView GetFolderAspectView();
    }
}
