/*
 * Button strip for a header: add buttons from descriptors, update them from a state descriptor, or
 * clear them all.
 */
using VaultExplorer.Common.Interfaces.DynamicButtons;

namespace VaultExplorer.Common.Interfaces
{
    public interface IComponentHeader
    {
        void AddButton(IButtonDescriptor descriptor);
        void UpdateButtons(IStateDescriptor state);
        void ClearButtons();
    }
}
