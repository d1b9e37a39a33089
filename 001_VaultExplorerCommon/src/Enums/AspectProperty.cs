/*
 * Lists three summary states for an aspect: update, retrieving and none.
 */
namespace VaultExplorer.Common.Enums
{
    public enum AspectProperty
    {
        UpdateSummary,
        RetrievingSummary,
        NoSummary,
    }
}
