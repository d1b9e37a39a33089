/*
 * Contract for reacting when a tree node's expand or collapse state changes.
 */
using VaultExplorer.Common.Interfaces.UI;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface ICustomNodeExpandCollapse
    {
        void NodeStateChange(ITreeNode vaultFolderWrapper);
    }
}
