/*
 * Sort direction for a grid column; None is the zero value.
 */
namespace VaultExplorer.Common.Constants
{
	public enum GridColumnSortOrder
	{
		None,
		Ascending,
		Descending,
	};
}
