/*
 * Names three presenters as enum values: main, modal and grid view.
 */
namespace VaultExplorer.Common.Enums
{
    public enum PresentersNames
    {
        MainPresenter,
        ModalPresenter,
        GridView,
    }
}
