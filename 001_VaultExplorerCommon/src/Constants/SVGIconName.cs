/*
 * Names of SVG icons used as lookup keys, each constant equal to its own identifier. Hover and
 * disabled states are separate entries, so a button with two looks needs two names, such as Search
 * and SearchHover.
 */
namespace VaultExplorer.Common.Constants
{
	public static class SVGIconName
	{
		public const string Settings = "Settings";
		public const string SettingsHover = "SettingsHover";
		public const string Search = "Search";
		public const string SearchHover = "SearchHover";
		public const string SearchTemplate = "SearchTemplate";
		public const string MoveBack = "MoveBack";
		public const string MoveBackDisabled = "MoveBackDisabled";
		public const string MoveForward = "MoveForward";
		public const string MoveForwardDisabled = "MoveForwardDisabled";
		public const string HideLeftPanel = "HideLeftPanel";
		public const string HideBottomPanel = "HideBottomPanel";
		public const string Refresh = "Refresh";
		public const string Spinner = "Spinner";
	}
}
