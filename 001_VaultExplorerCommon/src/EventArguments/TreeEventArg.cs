using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DXP;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    /// Plain data holder. Unset members stay null, and Location stays at Point.Empty.
    /// </summary>
    public class TreeEventArg : EventArgs
    {
        public List<TreeListNode> Selection { get; set; }

        /// <summary>
        ///     Special for MenuClick as Reference
        /// </summary>
        public Point Location { get; set; }

        public IEDM_AsyncContext Context { get; set; }

        public IULB_FoldersResult FoldersResult { get; set; }

        /// <summary>
        ///     Gets or sets the tree restored.
        /// </summary>
        /// <value>
        ///     The tree restored.
        /// </value>
        public TreeList TreeRestored { get; set; }
    }
}
