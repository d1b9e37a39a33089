using DXP;

namespace VaultExplorer.Common.Wpf.Interfaces
{
    /// <summary>
    /// Marks a holder that takes the WPF content directly, so no ElementHost is filled for it.
    /// </summary>
    public interface IWpfExternalFormHolder : IExternalFormHolder
    {
    }
}
