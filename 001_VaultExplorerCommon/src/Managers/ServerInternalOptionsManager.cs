/*
 * Exposes a Vault Explorer options page to the DXP host through dispatch IDs, and reports support
 * for the ServerInternalOptionsManager service name. The save and load entry points take untyped
 * arguments and pass them on only when they are IStrings. They forward to virtual hooks that are
 * empty here, so a subclass supplies the actual settings handling.
 */
using System.ComponentModel;
using DXP;
#pragma warning disable CS1591

namespace VaultExplorer.Common.Managers;

public class ServerInternalOptionsManager : SupportService, IServerInternalOptionsManager
{
    [System.Runtime.InteropServices.DispId(4289)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SaveSettingsToFiles(object argSettingsFiles)
    {
        // Any argument that is not IStrings, null included, is ignored without an error.
        var argSettingsFiles_ = argSettingsFiles as IStrings;

        if (argSettingsFiles_ != null)
        {
            InternalSaveSettingsToFiles(argSettingsFiles_);   
        }
    }

    [System.Runtime.InteropServices.DispId(4290)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void LoadSettingsFromFiles(object argSettingsFiles, string argDocumentsInstallPath)
    {
        var argSettingsFiles_ = argSettingsFiles as IStrings;

        if (argSettingsFiles_ != null)
        {
            InternalLoadSettingsFromFiles(argSettingsFiles_, argDocumentsInstallPath);
        }
    }

    [System.Runtime.InteropServices.DispId(4291)]
    public string GetPageName()
    {
        return "Vault Explorer";
    }

    protected override bool SupportsServiceImpl(string argServiceName)
    {
        // Adds this service name to whatever the base class already supports.
        return (base.SupportsServiceImpl(argServiceName) || (argServiceName == "ServerInternalOptionsManager"));
    }

    protected virtual void InternalSaveSettingsToFiles(IStrings argSettingsFiles)
    {
    }

    protected virtual void InternalLoadSettingsFromFiles(IStrings argSettingsFiles, string argDocumentsInstallPath)
    {
    }
}
