using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    ///     The EventArguments namespace contains all Object returned by events and used as parameter
    /// </summary>
    public class TreeDragDropEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets or sets the source node.
        /// </summary>
        /// <value>
        ///     The source node.
        /// </value>
        public TreeListNode SourceNode { get; set; }

        /// <summary>
        ///     Gets or sets the target node.
        /// </summary>
        /// <value>
        ///     The target node.
        /// </value>
        public TreeListNode TargetNode { get; set; }

        /// <summary>
        ///     Gets or sets the selection.
        /// </summary>
        /// <value>
        ///     The selection.
        /// </value>
        public List<TreeListNode> Selection { get; set; }

        /// <summary>
        ///     Gets or sets the drag event arguments.
        /// </summary>
        /// <value>
        ///     The drag event arguments.
        /// </value>
        public DragEventArgs DragEventArgs { get; set; }
    }
}
