/*
 * Checks the options manager's export and import against the host's registry key. Each test gives
 * the host a random subkey in the constructor and deletes that subtree in Dispose, so runs do not
 * see each other's options. Export writes only the layout sections to one file, and import reads
 * back only an exactly named file.
 */
using System;
using System.IO;
using DXP;
using Microsoft.Win32;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Managers;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>
    /// The explorer's layout options, kept by the host under its preferences key, carried to a
    /// VaultExplorer.Net.ini file and back when the host exports and imports preferences.
    /// </summary>
    public class OptionsTests : IDisposable
    {
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// Appending a random name gives each test its own subtree. Dispose deletes it, and passing
        /// false there means a key that is already gone is not an error.
        /// </summary>
        public OptionsTests() => host.Host.SoftwareKey += @"\" + Path.GetRandomFileName();
        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(host.Host.SoftwareKey, false);

        [Fact]
        public void ExportWritesTheLayoutSectionsAndImportRestoresThem()
        {
            var options = VaultManager.Instance.OptionsManager;
            var section = options.GetVaultIniSection(CLayoutOptionsKey.Vault, host.Vault.GUID, "Grid");
            // The value is stored and read back character for character, the entity and the comma
            // included.
            options.WriteString(section, "Columns", "A&#44;B,Name");
            // A section outside the layout ones, so export leaves it out.
            options.WriteString("Other", "Width", "10");
            IServerInternalOptionsManager page = options;

            var files = new ADStrings();
            page.SaveSettingsToFiles(files);
            Assert.Equal(1, files.GetCount());
            Assert.Equal("VaultExplorer.Net.ini", Path.GetFileName(files.GetItem(0)));
            var text = File.ReadAllText(files.GetItem(0));
            Assert.Contains("Columns=A&#44;B,Name", text);
            Assert.DoesNotContain("Width", text);

            // Deleting the key first proves that the value read after import comes from the file.
            Registry.CurrentUser.DeleteSubKeyTree(host.Host.SoftwareKey);
            Assert.Equal("none", options.ReadString(section, "Columns", "none"));
            page.LoadSettingsFromFiles(files, "");
            Assert.Equal("A&#44;B,Name", options.ReadString(section, "Columns"));
            // With no default given, a missing value reads as an empty string.
            Assert.Equal("", options.ReadString("Other", "Width"));
        }

        [Fact]
        public void ImportReadsOnlyTheFirstFileNamedExactlyVaultExplorerNetIni()
        {
            var files = new ADStrings();
            // The lower-case name is skipped, and of the two exact matches only the first is read.
            // Each file sits in its own folder so the names can repeat.
            foreach (var (name, value) in new[] { ("vaultexplorer.net.ini", "lower"), ("VaultExplorer.Net.ini", "first"), ("VaultExplorer.Net.ini", "second") })
            {
                var folder = Directory.CreateDirectory(Path.Combine(host.Host.RootFolder, Path.GetRandomFileName())).FullName;
                File.WriteAllText(Path.Combine(folder, name), "[VaultExplorer]\r\nLayout=" + value + "\r\n");
                files.Add(Path.Combine(folder, name));
            }

            var options = VaultManager.Instance.OptionsManager;
            options.LoadSettingsFromFiles(files, "");
            Assert.Equal("first", options.ReadString("VaultExplorer", "Layout"));
        }
    }
}
