/*
 * Carries a navigation path string in a settable argument object.
 */
namespace VaultExplorer.Common.PluginStateArguments
{
    public class NavigationPathArg
    {
        public string Path { get; set; }
    }
}
