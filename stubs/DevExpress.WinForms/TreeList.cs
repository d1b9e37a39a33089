// Stand-in for the DevExpress WinForms tree list (namespaces DevExpress.XtraTreeList and
// DevExpress.XtraTreeList.Nodes): a control that really holds its nodes, with per-column values,
// tags and image indexes, so that callers can fill it and read it back. It draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control
    {
        /// <summary>The top-level nodes.</summary>
        public TreeListNodes Nodes { get; } = new TreeListNodes(null);

        /// <summary>The images that nodes' ImageIndex and SelectImageIndex point into.</summary>
        public object SelectImageList { get; set; }

        /// <summary>Adds a node under <paramref name="parentNode"/>, or at the top level when it is null.
        /// No columns are bound here: callers set each column's value with SetValue.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this);
            (parentNode?.Nodes ?? Nodes).Add(node);
            return node;
        }

        /// <summary>Moves <paramref name="sourceNode"/> under <paramref name="destinationNode"/>
        /// (to the top level when it is null), as its last child. The stand-in binds no data
        /// source, so <paramref name="modifySource"/> has nothing to change.</summary>
        public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource)
        {
            (sourceNode.ParentNode?.Nodes ?? Nodes).Remove(sourceNode);
            (destinationNode?.Nodes ?? Nodes).Add(sourceNode);
        }

        public void ClearNodes() => Nodes.Clear();

        /// <summary>The stand-in draws nothing, so an update block has no repaint to hold back.</summary>
        public void BeginUpdate() { }

        public void EndUpdate() { }

        /// <summary>The stand-in keeps nodes in the order they were added (it has no sort columns),
        /// so a sort block has nothing to re-sort.</summary>
        public void BeginSort() { }

        public void EndSort() { }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>One row of the tree: a value per column name, a tag, image indexes and child nodes.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal TreeListNode(TreeList treeList)
        {
            TreeList = treeList;
            Nodes = new TreeListNodes(this);
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; internal set; }

        public TreeListNodes Nodes { get; }

        public object Tag { get; set; }

        public int ImageIndex { get; set; } = -1;

        public int SelectImageIndex { get; set; } = -1;

        public void SetValue(string columnName, object value) => values[columnName] = value;

        /// <summary>The value set for the column, or null when none was set.</summary>
        public object GetValue(string columnName) => values.TryGetValue(columnName, out var value) ? value : null;
    }

    /// <summary>The child nodes of a node, or the top-level nodes of a tree.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeListNode owner;

        internal TreeListNodes(TreeListNode owner)
        {
            this.owner = owner;
        }

        internal void Add(TreeListNode node)
        {
            nodes.Add(node);
            node.ParentNode = owner;
        }

        internal void Remove(TreeListNode node)
        {
            if (nodes.Remove(node))
            {
                node.ParentNode = null;
            }
        }

        public void Clear()
        {
            nodes.ForEach(n => n.ParentNode = null);
            nodes.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
