/*
 * A plugin that returns an aspect view for a given name.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IPluginAspectView : IPlugin
    {
        IAspectView GetAspectView(string name);
    }
}
