/*
 * Value kinds a grid column can hold; Bound is the zero value.
 */
namespace VaultExplorer.Common.Constants
{
	public enum GridColumnType
	{
		Bound,
		Integer,
		Decimal,
		DateTime,
		String,
		Boolean,
		Object,
	};
}
