/*
 * Exposes one read-only content type GUID as a string.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IContentTypeGUIDProvider
    {
        string ContentTypeGUID { get; }
    }
}
