/*
 * A view whose header exposes its button strip and its folder settings button.
 */
namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderDetailsHeaderView : IView
    {
        IComponentHeader ComponentHeader { get; }
        IFolderSettingsButton Settings { get; }
    }
}
