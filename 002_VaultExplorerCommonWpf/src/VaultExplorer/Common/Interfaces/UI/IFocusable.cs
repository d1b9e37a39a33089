namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// A model that says when its view should take keyboard focus; implementers raise
    /// PropertyChanged for IsFocused.
    /// </summary>
    public interface IFocusable
    {
        bool IsFocused { get; }
    }
}
