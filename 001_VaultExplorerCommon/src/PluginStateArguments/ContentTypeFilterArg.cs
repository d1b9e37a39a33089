/*
 * Wraps a content type filter string that is fixed at construction and has no setter.
 */
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.PluginStateArguments
{
    public class ContentTypeFilterArg
    {
        public string ContentTypeFilter { get; }
        public ContentTypeFilterArg(string contentType) 
        {
            ContentTypeFilter = contentType;
        }
    }
}
