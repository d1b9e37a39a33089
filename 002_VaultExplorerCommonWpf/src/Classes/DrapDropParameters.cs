using System.Collections.Generic;

namespace VaultExplorer.Common.Wpf.Classes
{
    /// <summary>
    /// What a tree-list drag is about to drop and where; the command answers through AllowDrop.
    /// </summary>
    public class DrapDropParameters
    {
        public enum DropTargetType
        {
            None,
            DataArea,
            InsertRowsAfter,
            InsertRowsBefore,
            InsertRowsIntoGroup,
            InsertRowsIntoNode,
        }

        /// <summary>The content of the node under the pointer, or null.</summary>
        public object Target { get; set; }

        public bool AllowDrop { get; set; }

        public List<object> DraggingRows { get; set; }

        public DropTargetType DragDropTargetType { get; set; }
    }
}
