// Stand-in for the host program's options store: the per-server options (section, name, value)
// behind DXP.Utils.ServerOptionsReader/ServerOptionsWriter, kept where the host keeps them, in the
// registry under <SoftwareKey>\Preferences\<server>\<section> (the preference export and import
// read and write that key); the internal (advanced) options, in memory for the whole process; and
// the options manager's writer to an INI file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DXP;
using Microsoft.Win32;

namespace HostStandIn
{
    public class OptionsStore : IOptionsManager, IInternalOptions
    {
        /// <summary>The process-wide store that DXP.Utils and the host client hand out.</summary>
        public static OptionsStore Shared { get; } = new OptionsStore();

        private readonly object gate = new object();
        private readonly Dictionary<string, bool> internalOptions = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public void SetInternalOption(string name, bool value)
        {
            lock (gate) internalOptions[name] = value;
        }

        /// <summary>Forgets the internal options.</summary>
        public void Clear()
        {
            lock (gate) internalOptions.Clear();
        }

        public IOptionsReader GetOptionsReader(string serverName) => new ServerOptions(serverName);
        public IOptionsWriter GetOptionsWriter(string serverName) => new ServerOptions(serverName);

        public bool OptionExists(string argName)
        {
            lock (gate) return internalOptions.ContainsKey(argName);
        }

        /// <summary>An option that is not there reads as false.</summary>
        public bool ReadBoolean(string argName)
        {
            lock (gate) return internalOptions.TryGetValue(argName, out var value) && value;
        }

        public IOptionsWriter GetOptionsWriter_ForIniFile(string argFileName) => new IniFileWriter(argFileName);

        /// <summary>Reads and writes one server's options in the registry key of the host installed now; a write
        /// is seen by the next read at once.</summary>
        private sealed class ServerOptions : IOptionsReader, IOptionsWriter
        {
            private readonly string serverName;
            public ServerOptions(string serverName) { this.serverName = serverName; }
            private string Key(string section) => GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareAltiumAppDXP() + "\\Preferences\\" + serverName + "\\" + section;

            public string ReadString(string argSection, string argName, string argDefault)
            {
                using (var key = Registry.CurrentUser.OpenSubKey(Key(argSection)))
                    return key?.GetValue(argName)?.ToString() ?? argDefault;
            }

            public void WriteString(string argSection, string argName, string argValue)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(Key(argSection)))
                    key.SetValue(argName, argValue ?? string.Empty);
            }

            public void Flush() { }
        }

        /// <summary>Collects sections and writes them to the INI file on Flush; with nothing written, no file is made.</summary>
        private sealed class IniFileWriter : IOptionsWriter
        {
            private readonly string fileName;
            // Section -> value name -> value; names compare without case, as the host's do.
            private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            public IniFileWriter(string fileName) { this.fileName = fileName; }

            public void WriteString(string argSection, string argName, string argValue)
            {
                if (!sections.TryGetValue(argSection, out var values))
                    sections[argSection] = values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                values[argName] = argValue ?? string.Empty;
            }

            public void Flush()
            {
                if (sections.Count == 0) return;
                var text = new StringBuilder();
                foreach (var section in sections)
                {
                    text.Append('[').Append(section.Key).Append("]\r\n");
                    foreach (var value in section.Value)
                        text.Append(value.Key).Append('=').Append(value.Value).Append("\r\n");
                }
                File.WriteAllText(fileName, text.ToString());
            }
        }
    }
}
