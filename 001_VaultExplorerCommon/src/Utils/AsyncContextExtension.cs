/*
 * Extension methods that read browsing and refresh options stored as string parameters of an
 * IEDM_AsyncContext, and that copy parameters from one context to another.
 */
using DXP;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Utils
{
    public static class AsyncContextExtension
    {
        /// <summary>
        /// Each parameter name ends with the integer value of the matching eShowFolderItemsOptions
        /// member.
        /// </summary>
        private static readonly string showAllItemsOption = string.Format("UserDefinedBrowseItemsOption_{0}", (int)eShowFolderItemsOptions.showAllItems);
        private static readonly string showHiddenRevisionOption = string.Format("UserDefinedBrowseItemsOption_{0}", (int)eShowFolderItemsOptions.showHiddenRevision);
        private static readonly string showOnlyLatestItemOption = string.Format("UserDefinedBrowseItemsOption_{0}", (int)eShowFolderItemsOptions.showOnlyLatestItem);

        public static FolderItemsShowInfo GetShowFolderOptions(this IEDM_AsyncContext asyncContext)
        {
            // A missing option parameter is read as "0" before conversion.
            return new FolderItemsShowInfo(Helpers.ConvertStringToBool(asyncContext.GetParameter(showAllItemsOption, "0")),
                                            Helpers.ConvertStringToBool(asyncContext.GetParameter(showHiddenRevisionOption, "0")),
                                            Helpers.ConvertStringToBool(asyncContext.GetParameter(showOnlyLatestItemOption, "0")));
        }

        public static bool IsForceRefreshNeeded(this IEDM_AsyncContext asyncResult)
        {
            // True only when the parameter parses as boolean true (bool.TryParse ignores case). A
            // missing, empty or unparsable value gives false.
            return bool.TryParse(asyncResult.GetParameter("Nav_ForceRefresh", string.Empty), out bool forceRefresh) && forceRefresh;
        }

        public static bool IsForceFolderRefreshNeeded(this IEDM_AsyncContext asyncResult)
        {
            // Unlike IsForceRefreshNeeded, this tolerates a null context: the ?. passes null to
            // TryParse, which fails, so the result is false.
            return bool.TryParse(asyncResult?.GetParameter("Nav_ForceRefreshFolder", string.Empty), out bool forceRefreshFolder) && forceRefreshFolder;
        }

        /// <summary>
        /// A null context on either side makes this a no-op.
        /// </summary>
        public static void MergeInto(this IEDM_AsyncContext contextSource, IEDM_AsyncContext contextDestination)
        {
            if (contextSource == null || contextDestination == null)
            {
                return;
            }

            // Copies every parameter by name and overwrites destination values with the same name;
            // parameters found only in the destination stay.
            var paramCount = contextSource.GetParameterCount();
            for (var i = 0; i < paramCount; i++)
            {
                var name = contextSource.GetParameterNameAtIndex(i);
                contextDestination.SetParameter(name, contextSource.GetParameter(name, string.Empty));
            }
        }
    }
}
