/*
 * Exposes one read-only type string.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IContentTypeProvider
    {
        string Type { get; }
    }
}
