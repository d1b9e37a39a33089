using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Interfaces.Services
{
    /// <summary>
    /// The screen's DPI and its scale factor against 96 DPI.
    /// </summary>
    public interface IDpiAwarenessService
    {
        DPIInfo GetDpi();

        DPIInfo GetDpiScaleFactor();
    }
}
