/*
 * Kinds of filter popup a grid column can show; Default is zero.
 */
namespace VaultExplorer.Common.Constants
{
	public enum GridColumnFilterPopupMode
	{
		Default,
		List,
		CheckedList,
		Custom,
		Date,
		DateAlt,
		DateSmart,
		DateCompact,
	}
}
