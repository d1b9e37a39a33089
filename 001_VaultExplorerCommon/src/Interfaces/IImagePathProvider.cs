namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// Represents a provider for image path.
    /// </summary>
    public interface IImagePathProvider
    {
        /// <summary>
        /// Path of an image file.
        /// </summary>
        string ImagePath { get; }
    }
}
