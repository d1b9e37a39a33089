namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// Represents a provider for DXP image index.
    /// </summary>
    public interface IDxpImageIndexProvider
    {
        /// <summary>
        /// Gets the DXP image index.
        /// </summary>
        string DxpImageIndex { get; }
    }
}
