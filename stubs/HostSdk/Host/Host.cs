// Stand-in for the host program itself: the client that GlobalVars.Client names, with its
// installed vaults (the vault manager), its vault file cache (which writes a revision's released
// files to a real folder), its logger and usage analytics, its documents, its "EDesignData"
// module (images, released-item documents), the component-library pairs and the parameter-value
// formatter. A caller builds one, fills its vaults and calls Install().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DXP;

namespace HostStandIn
{
    public class Host : IClient, IClientAPI, IEDMS_VaultManager, IEDMS_VaultFileCache, ILogManager, IAnalyticsMonitor
    {
        public Host(string rootFolder = null)
        {
            RootFolder = rootFolder ?? Path.Combine(Path.GetTempPath(), "HostStandIn-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        }

        /// <summary>Where the host's special folders and file cache live.</summary>
        public string RootFolder { get; }
        public List<MemoryVault> Vaults { get; } = new List<MemoryVault>();
        /// <summary>GUIDs of vaults reported connected again (a vault's cache is refreshed that way).</summary>
        public List<string> Reconnected { get; } = new List<string>();
        /// <summary>Document kinds by file extension (".SchLib" -> "SCHLIB").</summary>
        public Dictionary<string, string> DocumentKinds { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<Document> Documents { get; } = new List<Document>();
        public DesignData DesignData { get; } = new DesignData();
        public CmplibManager Cmplib { get; } = new CmplibManager();
        /// <summary>Unit symbols by parameter type GUID, for formatting real parameter values ("Ohm" type -> "Ω").</summary>
        public Dictionary<string, string> ParameterUnits => parameterValueFormatter.Units;
        private readonly ParameterValueFormatter parameterValueFormatter = new ParameterValueFormatter();
        /// <summary>The host's registry key for its settings.</summary>
        public string SoftwareKey { get; set; } = "Software\\HostStandIn\\App";
        /// <summary>Log lines as "Level logger: text".</summary>
        public List<string> Log { get; } = new List<string>();
        public bool AnalyticsEnabled { get; set; } = true;
        /// <summary>Tracked features as "Kind feature[=value]".</summary>
        public List<string> Tracked { get; } = new List<string>();
        /// <summary>The view shown now, the GUI manager and the portal connection; the caller sets them.</summary>
        public IServerView CurrentView { get; set; }
        public IGUIManager GUIManager { get; set; }
        public IDXPAltiumPortal Portal { get; set; }
        public IServerView GetCurrentView() => CurrentView;
        public IGUIManager GetGUIManager() => GUIManager;
        public IDXPAltiumPortal GetDXPAltiumPortal() => Portal;

        public MemoryVault AddVault(string name, string guid = null)
        {
            var v = new MemoryVault(name, guid);
            Vaults.Add(v);
            return v;
        }

        /// <summary>Makes this the host that the code reaches: GlobalVars and EDP.Utils point here.</summary>
        public Host Install()
        {
            GlobalVars.Client = this;
            GlobalVars.EDesignData = DesignData;
            GlobalVars.CmplibManager = Cmplib;
            EDP.Utils.VaultManager = this;
            EDP.Utils.VaultFileCache = this;
            EDP.Utils.ParameterValueConvertorFactory = parameterValueFormatter;
            // The host answers the plug-in's editors-licence question, and refuses it.
            Type.GetType("VaultExplorer.Common.Utils.Helpers, VaultExplorer.Common")?.GetMethod("SetIsEditorsLicenseValueFunction")
                ?.Invoke(null, new object[] { (Func<bool>)(() => false) });
            return this;
        }

        /// <summary>The installed vault with the given service URL (the SOAP suffix and a trailing '/' aside).</summary>
        public MemoryVault VaultByServiceUrl(string url)
        {
            string Clean(string u) => (u ?? "").Replace("?cls=soap", "").TrimEnd('/');
            return Vaults.FirstOrDefault(v => Record.Same(Clean(v.ServiceUrl), Clean(url)));
        }

        internal static string FileTypeFolder(TULB_ReleasedFileType type) =>
            type == TULB_ReleasedFileType.eULB_RFT_Release ? "Released" : type == TULB_ReleasedFileType.eULB_RFT_Design ? "Design"
            : type == TULB_ReleasedFileType.eULB_RFT_BOM ? "BOM" : "Images";

        private string Folder(string name)
        {
            var path = Path.Combine(RootFolder, name);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        #region IClient

        public IClientAPI GetClientAPI() => this;
        public IServerModule GetServerModuleByName(string argModuleName) => Record.Same(argModuleName, "EDesignData") ? DesignData : null;
        public IOptionsManager GetOptionsManager() => OptionsStore.Shared;
        public IInternalOptions GetInternalOptions() => OptionsStore.Shared;
        public string GetDocumentKindFromDocumentPath(string argPath) => DocumentKinds.TryGetValue(Path.GetExtension(argPath ?? "") ?? "", out var k) ? k : string.Empty;
        public string GetDocumentKindFromDocumentFileName(string argFileName, bool argIgnoreCase) =>
            DocumentKinds.Where(p => string.Equals(p.Key, Path.GetExtension(argFileName ?? ""), argIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                .Select(p => p.Value).FirstOrDefault() ?? string.Empty;
        public string GetDocumentCaptionFromDocumentPath(string argPath) => Path.GetFileName(argPath ?? "");

        /// <summary>Opens an existing file as a document of a known kind; otherwise null.</summary>
        public IServerDocument OpenDocument(string argKind, string argPath)
        {
            if (string.IsNullOrEmpty(argKind) || !DocumentKinds.ContainsValue(argKind) || !File.Exists(argPath)) return null;
            var doc = new Document { Kind = argKind, Path = argPath };
            Documents.Add(doc);
            return doc;
        }

        public void ShowDocument(IServerDocument argDocument) { if (argDocument is Document d) d.Shown = true; }

        #endregion

        #region IClientAPI, logging, analytics

        public string SpecialFolder_AltiumAllUserApplicationData() => Folder("AllUsers");
        public string SpecialFolder_AltiumSystemTemplates() => Folder("Templates");
        public string SpecialFolder_ExportPreferences() => Folder("Preferences");
        public string SpecialKey_SoftwareAltiumAppDXP() => SoftwareKey;
        public IAnalyticsMonitor GetAnalyticsMonitor() => this;
        public ILogManager GetLogManager() => this;
        public ILogger CreateLogger(string argName) => new LogWriter(Log, argName);

        public bool GetEnabled() => AnalyticsEnabled;
        public void TrackFeature(object argScope, string argFeature) => Track("Feature", argFeature);
        public void TrackFeatureValue(object argScope, string argFeature, int argValue) => Track("Value", argFeature + "=" + argValue);
        public void TrackFeatureStart(object argScope, string argFeature) => Track("Start", argFeature);
        public void TrackFeatureStop(object argScope, string argFeature) => Track("Stop", argFeature);
        public void TrackFeatureCancel(object argScope, string argFeature) => Track("Cancel", argFeature);
        private void Track(string kind, string text) { lock (Tracked) if (AnalyticsEnabled) Tracked.Add(kind + " " + text); }

        private sealed class LogWriter : ILogger
        {
            private readonly List<string> log; private readonly string name;
            public LogWriter(List<string> log, string name) { this.log = log; this.name = name; }
            private void Write(string level, string text) { lock (log) log.Add(level + " " + name + ": " + text); }
            public void Fatal(string argMessage) => Write("Fatal", argMessage);
            public void Error(string argMessage) => Write("Error", argMessage);
            public void Warn(string argMessage) => Write("Warn", argMessage);
            public void Info(string argMessage) => Write("Info", argMessage);
            public void Debug(string argMessage) => Write("Debug", argMessage);
            public void Trace(string argMessage) => Write("Trace", argMessage);
        }

        #endregion

        #region IEDMS_VaultManager

        public int GetInstalledVaultCount() => Vaults.Count;
        public IEDMS_Vault GetInstalledVault(int argIndex) => Vaults[argIndex];

        public bool VaultConnected(string argVaultGUID)
        {
            bool known = Vaults.Any(v => Record.Same(v.GUID, argVaultGUID));
            if (known) Reconnected.Add(argVaultGUID);
            return known;
        }

        #endregion

        #region IEDMS_VaultFileCache

        public string GetCacheBasePath() => Folder("Cache");

        /// <summary>Writes the revision's released files of the type to Cache\vault\revision\type\ and gives that folder.</summary>
        public IEDMS_CachedFilesPathResult GetItemRevisionCachedFilesPath(IEDMS_Vault argVault, IULB_ItemRevision argRevision, TULB_ReleasedFileType argFileType)
        {
            var vault = Vaults.FirstOrDefault(v => Record.Same(v.GUID, argVault?.GetVaultGUID()));
            var revision = vault?.Revision(argRevision?.GetGUID());
            if (revision == null) return new CachedFilesPath();
            var folder = Path.Combine(GetCacheBasePath(), vault.GUID, revision.GUID, FileTypeFolder(argFileType));
            Directory.CreateDirectory(folder);
            foreach (var file in revision.Files.Where(f => f.Type == argFileType))
            {
                var path = Path.Combine(folder, file.Path.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, file.Content);
            }
            return new CachedFilesPath { Success = true, FilePath = folder };
        }

        private sealed class CachedFilesPath : IEDMS_CachedFilesPathResult
        {
            public bool Success; public string FilePath = string.Empty;
            public bool GetSuccess() => Success;
            public string GetFilePath() => FilePath;
        }

        #endregion
    }

    /// <summary>A document the host opened.</summary>
    public class Document : IServerDocument, IReadonlySupportDocument, IVaultPropertiesSupportDocument
    {
        public string Kind { get; set; }
        public string Path { get; set; }
        public bool ReadOnly { get; set; }
        public string HRID { get; set; }
        public bool Shown { get; set; }
        public void SetReadOnly(bool argValue) => ReadOnly = argValue;
        public void SetHRID(string argValue) => HRID = argValue;
        public string GetKind() => Kind;
    }

    /// <summary>An image the host has for a document kind, folder type or content type.</summary>
    public class HostImage
    {
        public string Key { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>The host's vault-data module: its open documents and its images, which it writes out on request.</summary>
    public class DesignData : IServerModule, IEDesignDataInterface
    {
        public List<IServerDocument> Documents { get; } = new List<IServerDocument>();
        /// <summary>Images; an image's index is its place in this list.</summary>
        public List<HostImage> Images { get; } = new List<HostImage>();
        /// <summary>Released-item forms the host makes, by form type.</summary>
        public Dictionary<TReleasedItemFormType, Func<IEDMS_Vault, object>> ReleasedItemForms { get; } = new Dictionary<TReleasedItemFormType, Func<IEDMS_Vault, object>>();

        public HostImage AddImage(string key, string fileName, byte[] content)
        {
            var image = new HostImage { Key = key, FileName = fileName, Content = content };
            Images.Add(image);
            return image;
        }

        public int GetDocumentCount() => Documents.Count;
        public IServerDocument GetDocuments(int argIndex) => Documents[argIndex];

        /// <summary>The key's image, else the default image (added with an empty key), else -1.</summary>
        private int IndexOf(string key)
        {
            int i = Images.FindIndex(x => !string.IsNullOrEmpty(x.Key) && Record.Same(x.Key, key));
            return i >= 0 ? i : Images.FindIndex(x => string.IsNullOrEmpty(x.Key));
        }
        private IIntegers Indexes(IWideStrings keys)
        {
            var result = new Integers();
            for (int i = 0; i < keys.GetCount(); i++) result.Add(IndexOf(keys.GetItem(i)));
            return result;
        }

        /// <summary>The file name of the content type's image in the images folder, or empty.</summary>
        public string Get32x32ImagefileNameFromContentTypeGUID(string argContentTypeGUID) => Images.FirstOrDefault(i => Record.Same(i.Key, argContentTypeGUID))?.FileName ?? string.Empty;
        /// <summary>One index per kind (see IndexOf).</summary>
        public IIntegers GetImageIndexesForDocumentKind(IWideStrings argDocumentKinds) => Indexes(argDocumentKinds);
        public IIntegers GetImageIndexesForFolderType(IWideStrings argFolderTypes) => Indexes(argFolderTypes);

        /// <summary>Writes the images at the indexes into the folder and gives their file names (indexes without an image are skipped).</summary>
        public IWideStrings GetPreparedImages(string argPath, IIntegers argIndexes)
        {
            var names = new WideStrings();
            Directory.CreateDirectory(argPath);
            for (int i = 0; i < argIndexes.GetCount(); i++)
            {
                int index = argIndexes.GetItem(i);
                if (index < 0 || index >= Images.Count) continue;
                File.WriteAllBytes(Path.Combine(argPath, Images[index].FileName), Images[index].Content);
                names.Add(Images[index].FileName);
            }
            return names;
        }

        public object GetReleasedItemForm(TReleasedItemFormType argFormType, IEDMS_Vault argVault) =>
            ReleasedItemForms.TryGetValue(argFormType, out var make) ? make(argVault) : null;
    }

    /// <summary>A list as the SDK reads it, by count and index; Add and Remove give the item's index (-1: not there).</summary>
    public class IndexedList<T> : List<T>
    {
        public int GetCount() => Count;
        public T GetItem(int argIndex) => this[argIndex];
        public new int Add(T argItem) { base.Add(argItem); return Count - 1; }
        public new int Remove(T argItem) { int i = IndexOf(argItem); if (i >= 0) RemoveAt(i); return i; }
    }

    public class Integers : IndexedList<int>, IIntegers { }
    public class WideStrings : IndexedList<string>, IWideStrings { }

    /// <summary>A component type paired with its component template's revision.</summary>
    public class ComponentTypeTemplatePair : ComponentLib.IComponentTypeComponentTemplatePair
    {
        public string ComponentTypeGUID { get; set; }
        public string TemplateRevisionGUID { get; set; }
        public string GetComponentTypeGUID() => ComponentTypeGUID;
        public string GetComponentTemplateRevisionGUID() => TemplateRevisionGUID;
    }

    /// <summary>The component-library module: which template each component type uses.</summary>
    public class CmplibManager : ComponentLib.ICmplibManager
    {
        public List<ComponentTypeTemplatePair> Pairs { get; } = new List<ComponentTypeTemplatePair>();
        public CmplibManager Pair(string componentTypeGuid, string templateRevisionGuid)
        {
            Pairs.Add(new ComponentTypeTemplatePair { ComponentTypeGUID = componentTypeGuid, TemplateRevisionGUID = templateRevisionGuid });
            return this;
        }
        public IInterfaceList GetComponentTypeComponentTemplatePairList()
        {
            var list = new InterfaceList();
            foreach (var p in Pairs) list.Add(p);
            return list;
        }
    }

    /// <summary>Formats a real parameter value with an SI prefix and the unit of its type: 4700 Ω -> "4.7kΩ".</summary>
    public class ParameterValueFormatter : IParameterValueConvertorFactory
    {
        public Dictionary<string, string> Units { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool TryParseRealValue(double argRealValue, string argParameterType, ref string argValue)
        {
            if (double.IsNaN(argRealValue) || double.IsInfinity(argRealValue) || !Units.TryGetValue(argParameterType ?? "", out var unit)) return false;
            const string prefixes = "fpnµm kMGT";
            int exp = argRealValue == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(argRealValue)) / 3);
            exp = Math.Max(-5, Math.Min(4, exp));
            var scaled = argRealValue / Math.Pow(1000, exp);
            argValue = Math.Round(scaled, 3).ToString("0.###", CultureInfo.InvariantCulture) + (exp == 0 ? "" : prefixes[exp + 5].ToString()) + unit;
            return true;
        }
    }
}
