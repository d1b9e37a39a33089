namespace VaultExplorer.Common.PluginStateArguments
{
    /// <summary>
    /// An action on a plug-in's view; the plug-ins give the values meaning.
    /// </summary>
    public enum ViewAction
    {
    }
}
