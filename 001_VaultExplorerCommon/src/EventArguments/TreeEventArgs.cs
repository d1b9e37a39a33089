/*
 * Carries tree view state for tree events: a restored tree, selected nodes, a screen point, an
 * async context and a folders result.
 */
using DXP;
using System;
using System.Collections.Generic;
using VaultExplorer.Common.Interfaces.UI;

namespace VaultExplorer.Common.EventArguments
{
    public class TreeEventArgs : EventArgs
    {
        public ITreeView TreeRestored { get; set; }

        public List<ITreeNode> Selection { get; set; }

        public System.Drawing.Point Location { get; set; }

        public IEDM_AsyncContext Context { get; set; }

        public IULB_FoldersResult FoldersResult { get; set; }
    }
}
