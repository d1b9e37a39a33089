/*
 * Immutable bundle of a search's identifier, URL and filter, fixed at construction.
 */
namespace VaultExplorer.Common.EventArguments
{
    public class AdvancedSearchParameters
    {
        public string Id { get; }

        public string SearchUrl { get; }

        public string SearchFilter { get; }

        public AdvancedSearchParameters(string id, string searchUrl, string searchFilter)
        {
            Id = id;
            SearchUrl = searchUrl;
            SearchFilter = searchFilter;
        }
    }
}
