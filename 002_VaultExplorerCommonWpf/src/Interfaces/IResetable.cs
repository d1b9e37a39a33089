namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Provides the ability to reset any sensitivity state of an entity that correspond and shared same mapping with a view-model.
    /// </summary>
    public interface IResetable
    {
        /// <summary>
        /// Provides reset sensitivity state.
        /// </summary>
        void Reset();
    }
}
