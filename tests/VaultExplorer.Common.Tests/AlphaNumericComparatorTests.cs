/*
 * Checks that AlphaNumericComparator, used through ArrayList.Sort, orders digit runs by numeric
 * value, so R9 sorts before R10 and R010a sorts last.
 */
using System.Collections;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class AlphaNumericComparatorTests
    {
        [Fact]
        public void SortsDigitRunsByNumericValue()
        {
            var names = new ArrayList { "R10", "R9", "C2", "R010a", "R1" };
            names.Sort(new AlphaNumericComparator());
            Assert.Equal(new object[] { "C2", "R1", "R9", "R10", "R010a" }, names.ToArray());
        }
    }
}
