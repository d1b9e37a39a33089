namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// A model that says whether its view should have the keyboard focus.
    /// </summary>
    public interface IFocusable
    {
        bool IsFocused { get; }
    }
}
