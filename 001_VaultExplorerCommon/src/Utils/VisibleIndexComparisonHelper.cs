/*
 * Orders ints so that -1 sorts after every non-negative value, while non-negative values keep
 * their usual ascending order. Default exposes the static Compare as an IComparer<int>.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VaultExplorer.Common.Utils
{
    public class VisibleIndexComparisonHelper : IComparer<int>
    {
        public static readonly IComparer<int> Default = new VisibleIndexComparisonHelper();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Compare(int x, int y)
        {
            if (x == -1 && y == -1)
            {
                return 0;
            }

            if (x >= 0 && y >= 0)
            {
                return Comparer<int>.Default.Compare(x, y);
            }
            
            // For example, Compare(3, -1) returns -1, and Compare(-1, 0) returns 1.
            if (x != -1)
            {
                return -1;
            }
            
            return 1;
        }

        int IComparer<int>.Compare(int x, int y)
        {
            return Compare(x, y);
        }
    }
}
