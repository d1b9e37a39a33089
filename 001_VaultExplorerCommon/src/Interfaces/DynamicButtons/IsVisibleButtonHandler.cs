namespace VaultExplorer.Common.Interfaces.DynamicButtons
{
    /// <summary>
    /// Tells whether a header button is available in the given state.
    /// </summary>
    public delegate bool IsVisibleButtonHandler(IStateDescriptor state);
}
