// Stand-in for the host program's SDK: the host's options store (readers, writers, internal
// options) and the options-page object a plug-in hands to the host.
namespace DXP
{
    public interface IOptionsReader
    {
        string ReadString(string argSection, string argName, string argDefault);
    }

    public interface IOptionsWriter
    {
        void WriteString(string argSection, string argName, string argValue);
        void Flush();
    }

    public interface IOptionsManager
    {
        IOptionsWriter GetOptionsWriter_ForIniFile(string argFileName);
        IOptionsWriter GetOptionsWriter(string argServerName);
    }

    public static class IOptionsManagerHelper
    {
        public static IOptionsWriter GetOptionsWriter_ForIniFile(this IOptionsManager m, string fileName) => m.GetOptionsWriter_ForIniFile(fileName);
    }

    /// <summary>The host's internal (advanced) options.</summary>
    public interface IInternalOptions
    {
        bool OptionExists(string argName);
        bool ReadBoolean(string argName);
    }

    /// <summary>An options page whose settings the host saves to and loads from files.</summary>
    public interface IServerInternalOptionsManager
    {
        void SaveSettingsToFiles(object argSettingsFiles);
        void LoadSettingsFromFiles(object argSettingsFiles, string argDocumentsInstallPath);
        string GetPageName();
    }
}
