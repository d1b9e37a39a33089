/*
 * Decides whether parameters, aspects, items, revisions and folders may be shown for a vault. Each
 * check maps specific names or type identifiers to one or more EDMS permission queries, or to the
 * harness design check, and allows everything it does not list.
 */
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Licensing
{
	public static class LicenseAccessibility
	{
		public static bool IsParameterAllowed(IEDMS_Vault vault, string parameterName)
		{
			// Only LifeCycle, State and StateName are restricted: e.g. "Comment" returns true at
			// once, while "State" returns the lifecycle permission result.
			if ((parameterName != "LifeCycle" && parameterName != "State" && !(parameterName == "StateName")) || EDMS.AltiumAfsLifecycleIsAllowed(vault))
				return true;
			return false;
		}

		public static bool IsAspectAllowed(AspectViewInfo aspect, IEDMS_Vault vault, string contentTypeGuid)
		{
			// The where-used restriction applies only for this one content type; the lifecycle
			// plugin restriction below applies for any content type.
			if (contentTypeGuid == "CB3C11C4-E317-11DF-B822-12313F0024A2" && Helpers.IsWhereUsedPlugin(aspect.PluginDescriptor.GUID) && !EDMS.WhereUsedIsAllowed(vault))
				return false;
			if (Helpers.IsItemLifeCyclePlugin(aspect.PluginDescriptor.GUID) && !EDMS.AltiumAfsLifecycleIsAllowed(vault))
				return false;
			return true;
		}

		/// <summary>
		/// Items and revisions share the same content-type table through IsContentTypeAllowed.
		/// </summary>
		public static bool IsItemAllowed(IULB_Item item, IEDMS_Vault vault)
		{
			return IsContentTypeAllowed(item.GetContentTypeGUID(), vault);
		}

		public static bool IsItemRevisionAllowed(IULB_ItemRevision itemRevision, IEDMS_Vault vault)
		{
			return IsContentTypeAllowed(itemRevision.GetContentTypeGUID(), vault);
		}

		public static bool IsFolderAllowed(IULB_Folder folder, IEDMS_Vault vault)
		{
			switch(folder.GetFolderTypeGUID())
			{
				case "2543D354-6DAF-4B5C-9FB9-4641B18D5AD9":
					return EDMS.ManagedOutjobsIsAllowed(vault);

				case "CB449B31-5EA7-460D-BA8D-03E27DE04F84":
					return EDMS.AltiumAfsComponentTemplatesIsAllowed(vault);

				case "96FDF5E0-D463-4C5C-916B-C2EC23EE8BF5":
				case "E9895FFE-4383-4C2F-ABB3-48FAAFB9060F":
				case "0414662A-77E5-4CF0-972C-28ED4B824AB7":
					// These folder types are allowed when either the snippets or the blocks
					// permission is granted.
					return EDMS.ReuseSnippetsIsAllowed(vault) || EDMS.ReuseBlocksIsAllowed(vault);

				case "1617A8B0-BFB2-47D8-883A-A0C88D038587":
				case "CAF47F35-65A6-4183-BDB8-9CA6E5B617FF":
					return EDP.Utils.IsHarnessDesignAvailable();
			}
			// Folder types not listed above need no permission and are allowed.
			return true;
		}

		private static bool IsContentTypeAllowed(string contentTypeGuid, IEDMS_Vault vault)
		{
			switch(contentTypeGuid)
			{
				case "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE":
					return EDMS.ManagedOutjobsIsAllowed(vault);

				case "D26647D6-2546-4945-852E-CDE06B7E55AD":
					return EDMS.AltiumAfsComponentTemplatesIsAllowed(vault);

				case "CC117CB3-AF0B-42E0-B518-02199C8E4578":
				case "4C32A6FB-76E4-4546-9F6E-F7C2A6A7B4A2":
					return EDMS.ReuseSnippetsIsAllowed(vault) || EDMS.ReuseBlocksIsAllowed(vault);

				case "E9AD78C4-DF30-4278-A945-7C2E422802EA":
					// Unlike the two content types above it, this one requires the blocks
					// permission alone.
					return EDMS.ReuseBlocksIsAllowed(vault);

				case "33763347-FD5F-4FB1-9020-5DE59F2B6441":
				case "DC69385D-F6CD-45A3-B0D5-2907A7CC5F5A":
					return EDP.Utils.IsHarnessDesignAvailable();
			}
			return true;
		}
	}
}
