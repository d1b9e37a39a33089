namespace VaultExplorer.Common.Constants
{
	/// <summary>
	/// These identifiers are defined by the server. They must be kept verbatim, since any changed
	/// character names a different aspect.
	/// </summary>
	public static class RevisionAspectsGuid
	{
		/// <summary>
		/// Find all the other revisions that uses this item in its design, meaning where it is "used".
		/// </summary>
		public const string WhereUsed = "C5F55F1D-BFB9-40D3-A1AB-9C362152BDA4";

		/// <summary>
		/// List assemblies that contain this item.
		/// </summary>
		public const string Child = "B20A693E-B4D6-4961-BE31-162BE2B8A776";

		/// <summary>
		/// List all the child item revisions other than the components objects.
		/// </summary>
		public const string ChildRevisionsExceptComponents = "7628CEA2-DA66-4DA3-B6F3-412C64EB400C";

		/// <summary>
		/// List State Transition History
		/// </summary>
		public const string ItemLifeCycle = "B7853954-5A76-40A1-A555-A89FFC228889";

		/// <summary>
		/// List the Vault, File, and folder.
		/// </summary>
		public const string Origin = "3AC5BB8C-26B5-4A5E-A6F5-217DD9BF9980";

		/// <summary>
		/// List all parameters with columns for parameter names.
		/// </summary>
		public const string Parameter = "6747EF01-0CA5-4742-991E-80228F328FB2";

		/// <summary>
		/// The entries below have no summary. Like those above, each value is a fixed GUID string,
		/// not a display name.
		/// </summary>
		public const string AspectNameSimModelPreview = "3ED7A6E7-0D29-437C-A330-93932BC994AD";

		public const string AspectNameSchDocPreview = "7E309FCF-1AF4-4672-8119-455063C6AAF0";

		public const string AspectNameHWPartPreview = "F4B12579-BA2E-4808-BC1F-AEC6A8130B79";

		public const string AspectNameReuseBlockPreview = "773D1B21-CAA1-4208-8C1C-9C517D8E5FFE";

		public const string AspectNameSnippetPreview = "E81EB17F-31C4-4437-9A8C-E653D7C91306";

		public const string AspectNameDesignObjects = "5848AB71-103A-40BC-9D07-311F9A4C755B";

		public const string AspectNameOutputJob = "E9000C99-6C75-4F7F-A079-55D104151680";

		public const string AspectNameSchLibPreview = "6A080F92-7694-47C5-BCF0-9FD3E17E0AD1";

		public const string AspectNamePcbLibPreview = "C9EC1C4C-A20E-432F-9738-0D4D73CF715C";

		public const string AspectNameRichTextPreview = "46F8AE6E-80BD-4394-9D6F-435861FBDEA9";

		public const string AspectNameLayerStackupPreview = "1008A0E5-DAD7-41EA-BF9A-C542D0CA3262";

		public const string AspectName3DModelPreview = "0FD40632-8E53-4A4D-89C1-1EE949A32D0B";
	}
}
