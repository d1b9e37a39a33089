/*
 * Icon variant of the header popup button that adds no members of its own.
 */
namespace VaultExplorer.Common.Wpf.ViewModels.Buttons
{
    public class HeaderIconPopupButtonViewModel : HeaderPopupButtonViewModel
    {
    }
}
