/*
 * Builds a navigation URL string; the visible path argument defaults to an empty string.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface INavigationUrlGenerator
    {
        string GenerateNavigationUrl(string visiblePath = "");
    }
}
