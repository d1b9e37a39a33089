namespace VaultExplorer.Common.Wpf
{
    /// <summary>
    /// This class contains all keys to use with <see cref="ImageResourcesProvider"/>.
    /// </summary>
    public class ImageResourcesKeys
    {
        /// <summary>
        /// The key to use with <see cref="ImageResourcesProvider"/> to get the main-menu workspace (active) image.
        /// </summary>
        public const string MainMenuWorkspaceActiveKey = "MainMenuWorkspaceActiveKey";

        /// <summary>
        /// The key to use with <see cref="ImageResourcesProvider"/> to get the main-menu workspace image.
        /// </summary>
        public const string MainMenuWorkspaceKey = "MainMenuWorkspaceKey";

        /// <summary>
        /// The key to use with <see cref="ImageResourcesProvider"/> to get the main-menu server (active) image.
        /// </summary>
        public const string MainMenuServerActiveKey = "MainMenuServerActiveKey";

        /// <summary>
        /// The key to use with <see cref="ImageResourcesProvider"/> to get the main-menu server image.
        /// </summary>
        public const string MainMenuServerKey = "MainMenuServerKey";
    }
}
