using System.Linq;
using System.Reflection;
using VaultExplorer.Common.Wpf.Services;
using VaultExplorer.Common.Wpf.ViewModels.Columns;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>
    /// Job 9: the column chooser offers only the columns the user may see and the licence allows.
    /// ConfigureSelectedColumns opens the vendor's WPF dialog right after filtering, so the filter it
    /// applies is called directly.
    /// </summary>
    public class ColumnsTests
    {
        [Fact]
        public void TheChooserHidesUnlicensedAndHiddenColumns()
        {
            var host = new TestHost();
            var filter = typeof(ColumnsConfigurationService).GetMethod("VisibilityPredicate", BindingFlags.NonPublic | BindingFlags.Static);
            var columns = new ColumnViewModel[]
            {
                new SingleLineTextColumnViewModel { FieldName = "Description" },
                new StateColumnViewModel { FieldName = "State" },
                new ColumnViewModel { FieldName = "ItemGUID" },
                new DateTimeColumnViewModel { FieldName = "CreatedAt" },
            };

            var offered = columns.Where(c => (bool)filter.Invoke(null, new object[] { c, host.Vault }));

            Assert.Equal(new[] { "Description", "CreatedAt" }, offered.Select(c => c.FieldName));
        }
    }
}
