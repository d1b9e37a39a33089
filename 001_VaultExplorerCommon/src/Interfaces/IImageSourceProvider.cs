using System.Windows.Media;

namespace VaultExplorer.Common.Interfaces
{
    /// <summary>
    /// Represents a provider for image source.
    /// </summary>
    public interface IImageSourceProvider
    {
        /// <summary>
        /// WPF image source for display.
        /// </summary>
        ImageSource ImageSource { get; }
    }
}
