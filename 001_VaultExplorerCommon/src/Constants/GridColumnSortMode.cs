/*
 * How a grid column sorts its rows; Default is the zero value.
 */
namespace VaultExplorer.Common.Constants
{
	public enum GridColumnSortMode
	{
		Default,
		Value,
		DisplayText,
		Custom,
	}
}
