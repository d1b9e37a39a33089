namespace VaultExplorer.Common.Wpf.ViewModels.Buttons
{
    /// <summary>
    /// Represents the button view model in the header that shows add button.
    /// </summary>
    public class HeaderAddButtonViewModel : HeaderButtonViewModel;
}
