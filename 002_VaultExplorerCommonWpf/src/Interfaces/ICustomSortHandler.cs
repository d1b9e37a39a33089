/*
 * Contract for comparing two rows by field; returns whether it handled the comparison and outputs
 * the result.
 */
namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface ICustomSortHandler
    {
       bool Handled(object item1, object item2, string fieldName, bool ascendingOrder, out int compareResult);
    }
}
