using System;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// Static helpers for walking forests of nodes, where callers supply how to get each node's
    /// children.
    /// </summary>
    public static class HierarchicalDataHelper
    {
        #region Methods: Public

        /// <summary>
        /// Traverses trees to yield each node in depth-first order.
        /// </summary>
        public static IEnumerable<T> EnumerateTree<T>(IEnumerable<T> rootNodes, Func<T, IEnumerable<T>> getChildren)
        {
            // This is an iterator, so the argument checks only run when enumeration starts, not
            // when the method is called.
            if (rootNodes == null)
            {
                throw new ArgumentNullException(nameof(rootNodes));
            }

            if (getChildren == null)
            {
                throw new ArgumentNullException(nameof(getChildren));
            }

            // Roots and children are pushed in reverse, so the stack pops them in the order given:
            // for roots A and B, A and its whole subtree come out before B (pre-order).
            var nodesToFollow = new Stack<T>();

            foreach (var node in rootNodes.Reverse())
            {
                nodesToFollow.Push(node);
            }

            while (nodesToFollow.Count > 0)
            {
                var node = nodesToFollow.Pop();

                yield return node;

                var children = getChildren(node);

                // A null child list is treated as a leaf. Nodes are not tracked, so a node
                // reachable by two paths is yielded once per path.
                if (children != null)
                {
                    foreach (var child in children.Reverse())
                    {
                        nodesToFollow.Push(child);
                    }
                }
            }
        }

        /// <summary>
        /// Traverses given tree (parts of tree) and searches first part possible item
        /// that mach to given predicate.
        /// </summary>
        public static T FindFirstInTree<T>(IEnumerable<T> rootNodes, Func<T, IEnumerable<T>> getChildren, Func<T, bool> predicate)
        {
            // Evaluation is lazy and stops at the first match, so getChildren is not called on
            // nodes after it. Returns default(T) when nothing matches.
            return EnumerateTree(rootNodes, getChildren).FirstOrDefault(predicate);
        }

        #endregion
    }
}
