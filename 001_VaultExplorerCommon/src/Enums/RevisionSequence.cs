/*
 * Lists five revision numbering schemes, with values 0 to 4 in declared order.
 */
namespace VaultExplorer.Common.Enums
{
    public enum RevisionSequence
    {
        NumericZero,
        NumericOne,
        AlphaUpper,
        AlphaLower,
        AsmeY1435M
    }
}
