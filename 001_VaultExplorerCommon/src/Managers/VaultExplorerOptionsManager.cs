/*
 * Stores Vault Explorer layout options and copies them between the per-user registry and an
 * exported INI file. Reads and writes go through a server options reader and writer for the
 * EDesignData store, which are created on first use. Section names come from GetVaultIniSection,
 * built from a layout key, an optional suffix and an optional vault GUID. On export,
 * InternalSaveSettingsToFiles copies each registry subkey that IsSupportedSection accepts into
 * VaultExplorer.Net.ini and reports that file. On import, InternalLoadSettingsFromFiles writes the
 * sections of that file back into the registry.
 */
using System;
using System.IO;
using Microsoft.Win32;
using DXP;
using IniParser;
using IniParser.Model;

namespace VaultExplorer.Common.Managers
{
    public class VaultExplorerOptionsManager : ServerInternalOptionsManager
    {
        private IOptionsReader optionsReader;

        /// <summary>
        /// Created on first use and then reused; the store name matches the last part of the
        /// registry path used by the save and load overrides.
        /// </summary>
        public IOptionsReader OptionsReader => optionsReader ?? (optionsReader = DXP.Utils.ServerOptionsReader("EDesignData"));

        private IOptionsWriter optionsWriter;

        public IOptionsWriter OptionsWriter => optionsWriter ?? (optionsWriter = DXP.Utils.ServerOptionsWriter("EDesignData"));

        /// <summary>
        /// Joins the layout key's enum name, then the suffix, then the vault GUID, adding a leading
        /// underscore to each of the last two and leaving either out when empty. For a key named K,
        /// suffix S and GUID G the result is K_S_G, and with both empty it is just K. The suffix
        /// comes before the GUID even though the parameters are in the other order.
        /// </summary>
        public string GetVaultIniSection(Common.Enums.CLayoutOptionsKey layoutOptionsKey, string vaultGuid, string suffix = "")
        {
            return string.Format("{0}{1}{2}",
                        Enum.GetName(typeof(Common.Enums.CLayoutOptionsKey), layoutOptionsKey),
                        string.IsNullOrEmpty(suffix) ? string.Empty : "_" + suffix,
                        string.IsNullOrEmpty(vaultGuid) ? string.Empty : "_" + vaultGuid);
        }

        public string ReadString(string iniSection, string argValueName, string argDefaultValue = "")
        {
            return OptionsReader.ReadString(iniSection, argValueName, argDefaultValue);
        }

        public void WriteString(string iniSection, string argValueName, string argValue = "")
        {
            OptionsWriter.WriteString(iniSection, argValueName, argValue);
        }

        public void WriteString(Common.Enums.CLayoutOptionsKey layoutOptionsKey, string argValueName, string argValue)
        {
            // Passes an empty GUID and no suffix, so the section is the bare key name.
            WriteString(GetVaultIniSection(layoutOptionsKey, string.Empty), argValueName, argValue);
        }

        /// <summary>
        /// Matches by prefix, so any section whose name starts with a layout key name counts,
        /// including the per-vault and suffixed ones built by GetVaultIniSection. Case is ignored, as
        /// in registry key names (Mono's registry gives them in lower case).
        /// </summary>
        private bool IsSupportedSection(string sectionName)
        {
            var isValidType = false;
            foreach (var enumName in Enum.GetNames(typeof(Common.Enums.CLayoutOptionsKey)))
            {
                if (sectionName.StartsWith(enumName, StringComparison.OrdinalIgnoreCase))
                {
                    isValidType = true;
                    break;
                }
            }

            return isValidType;
        }

        protected override void InternalSaveSettingsToFiles(IStrings argSettingsFiles)
        {
            // The file name is appended straight to the export folder path, and any file left from
            // an earlier export is removed so the writer starts from an empty file.
            var settingsFile = IClientHelper.GetClientAPI(GlobalVars.Client).SpecialFolder_ExportPreferences() + "VaultExplorer.Net.ini";
            if (File.Exists(settingsFile))
                File.Delete(settingsFile);

            IOptionsWriter optionsWriter = null;
            var optionsManager = IClientHelper.GetOptionsManager(GlobalVars.Client);
            if (optionsManager != null)
                optionsWriter = IOptionsManagerHelper.GetOptionsWriter_ForIniFile(optionsManager, settingsFile);

            if (optionsWriter != null)
            {
                // Load Layout Options to file
                var keyName = IClientHelper.GetClientAPI(GlobalVars.Client).SpecialKey_SoftwareAltiumAppDXP() + "\\Preferences\\EDesignData";
                // Opened read-only; when the key is missing nothing is copied, but the writer is
                // still flushed.
                var registryKey = Registry.CurrentUser.OpenSubKey(keyName);
                if (registryKey != null)
                {
                    // read sections
                    var registryKeySectionNames = registryKey.GetSubKeyNames();
                    foreach (var registryKeySectionName in registryKeySectionNames)
                    {
                        if (!IsSupportedSection(registryKeySectionName))
                            continue;

                        var key = registryKey.OpenSubKey(registryKeySectionName);
                        if (key != null)
                        {
                            var valueNames = key.GetValueNames();
                            foreach (var valueName in valueNames)
                            {
                                // Each value is written as its string form, whatever its registry
                                // type.
                                var value = key.GetValue(valueName).ToString();
                                optionsWriter.WriteString(registryKeySectionName, valueName, value);
                            }
                        }
                    }
                }

                // Final
                optionsWriter.Flush();

                // The file is reported only when the flush left a file on disk.
                if (File.Exists(settingsFile))
                    argSettingsFiles.Add(settingsFile);
            }
        }

        protected override void InternalLoadSettingsFromFiles(IStrings argSettingsFiles, string argDocumentsInstallPath)
        {
            var keyName = IClientHelper.GetClientAPI(GlobalVars.Client).SpecialKey_SoftwareAltiumAppDXP() + "\\Preferences\\EDesignData";
            // Opened writable, or created when missing, so an import also works where these
            // preferences were never stored.
            var registryKey = Registry.CurrentUser.OpenSubKey(keyName, true) ?? Registry.CurrentUser.CreateSubKey(keyName);
            for (var index = 0; index < argSettingsFiles.GetCount(); index++)
            {
                var settingsFile = argSettingsFiles.GetItem(index);
                var filename = Path.GetFileName(settingsFile);
                // Only the first listed file whose name is exactly VaultExplorer.Net.ini, compared
                // case-sensitively, is imported; the break after it ends the loop.
                if (filename == null || !filename.Equals("VaultExplorer.Net.ini"))
                    continue;

                var fileIniData = new FileIniDataParser().ReadFile(settingsFile);
                var sections = fileIniData.Sections;
                foreach (var sectionData in sections)
                {
                    // Every section in the file becomes a subkey, without the IsSupportedSection
                    // filter used on export, and values with the same names are overwritten.
                    var key = registryKey.OpenSubKey(sectionData.SectionName, true) ?? registryKey.CreateSubKey(sectionData.SectionName);
                    foreach (var keyData in sectionData.Keys)
                    {
                        key?.SetValue(keyData.KeyName, keyData.Value);
                    }
                }
                break;
            }
        }
    }
}
