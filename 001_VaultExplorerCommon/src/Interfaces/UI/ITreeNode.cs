using System.Collections.Generic;

namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// A node of a folder tree, independent of the control that shows it. Values are read by
    /// field name, e.g. "Guid" or "Hrid".
    /// </summary>
    public interface ITreeNode
    {
        object GetValue(string name);

        IEnumerable<ITreeNode> Nodes { get; }

        object Tag { get; set; }

        bool Expanded { get; set; }
    }
}
