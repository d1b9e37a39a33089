/*
 * Base plugin contract that exposes a list of descriptors.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Interfaces
{
    public interface IPlugin
    {
        List<IPluginDescriptor> Descriptors { get; }
    }
}
