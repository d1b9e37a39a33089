namespace VaultExplorer.Common.Wpf.ViewModels.Buttons
{
    /// <summary>
    /// Represents the popup button view model.
    /// </summary>
    public class HeaderAddWithPopupButtonViewModel : HeaderPopupButtonViewModel;
}
