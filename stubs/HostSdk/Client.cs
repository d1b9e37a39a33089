// Stand-in for the host program's SDK: the host client (GlobalVars.Client) and its API, server
// modules and documents, logging, usage analytics and the host's static utilities.
using System;
using System.Collections.Generic;

namespace DXP
{
    /// <summary>The host's global objects. The caller (the host, a test) sets them.</summary>
    public static class GlobalVars
    {
        public static IClient Client { get; set; }
        public static IEDesignDataInterface EDesignData { get; set; }
        public static ComponentLib.ICmplibManager CmplibManager { get; set; }
    }

    /// <summary>The host program as the plug-ins see it.</summary>
    public interface IClient
    {
        IClientAPI GetClientAPI();
        IServerModule GetServerModuleByName(string argModuleName);
        IOptionsManager GetOptionsManager();
        IInternalOptions GetInternalOptions();
        string GetDocumentKindFromDocumentPath(string argPath);
        string GetDocumentKindFromDocumentFileName(string argFileName, bool argIgnoreCase);
        string GetDocumentCaptionFromDocumentPath(string argPath);
        IServerDocument OpenDocument(string argKind, string argPath);
        void ShowDocument(IServerDocument argDocument);
        IServerView GetCurrentView();
        IGUIManager GetGUIManager();
        IDXPAltiumPortal GetDXPAltiumPortal();
    }

    public static class IClientHelper
    {
        public static IClientAPI GetClientAPI(this IClient c) => c.GetClientAPI();
        public static IServerModule GetServerModuleByName(this IClient c, string name) => c.GetServerModuleByName(name);
        public static IOptionsManager GetOptionsManager(this IClient c) => c.GetOptionsManager();
        public static IInternalOptions GetInternalOptions(this IClient c) => c.GetInternalOptions();
        public static IServerDocument OpenDocument(this IClient c, string kind, string path) => c.OpenDocument(kind, path);
    }

    public interface IClientAPI
    {
        string SpecialFolder_AltiumAllUserApplicationData();
        string SpecialFolder_AltiumSystemTemplates();
        string SpecialFolder_ExportPreferences();
        string SpecialKey_SoftwareAltiumAppDXP();
        IAnalyticsMonitor GetAnalyticsMonitor();
        ILogManager GetLogManager();
    }

    public static class IClientAPI_InterfaceHelper
    {
        public static ILogManager GetLogManager(this IClientAPI api) => api.GetLogManager();
    }

    public interface ILogManager
    {
        ILogger CreateLogger(string argName);
    }

    public interface ILogger
    {
        void Fatal(string argMessage);
        void Error(string argMessage);
        void Warn(string argMessage);
        void Info(string argMessage);
        void Debug(string argMessage);
        void Trace(string argMessage);
    }

    public interface IAnalyticsMonitor
    {
        bool GetEnabled();
        void TrackFeature(object argScope, string argFeature);
        void TrackFeatureValue(object argScope, string argFeature, int argValue);
        void TrackFeatureStart(object argScope, string argFeature);
        void TrackFeatureStop(object argScope, string argFeature);
        void TrackFeatureCancel(object argScope, string argFeature);
    }

    public static class PerformanceAnalytics
    {
        /// <summary>The scope that analytics calls are tagged with: the calling plug-in's.</summary>
        public static object GetPerformanceScope() => "VaultExplorer";
    }

    /// <summary>A host module (editor, data server) with its open documents.</summary>
    public interface IServerModule
    {
        int GetDocumentCount();
        IServerDocument GetDocuments(int argIndex);
    }

    public interface IServerDocument
    {
        string GetKind();
    }

    public interface IReleasedItemDocument : IServerDocument { }

    public interface IReadonlySupportDocument
    {
        void SetReadOnly(bool argValue);
    }

    public interface IVaultPropertiesSupportDocument
    {
        void SetHRID(string argValue);
    }

    /// <summary>The host's vault-data module ("EDesignData").</summary>
    public interface IEDesignDataInterface
    {
        string Get32x32ImagefileNameFromContentTypeGUID(string argContentTypeGUID);
        IIntegers GetImageIndexesForDocumentKind(IWideStrings argDocumentKinds);
        IIntegers GetImageIndexesForFolderType(IWideStrings argFolderTypes);
        IWideStrings GetPreparedImages(string argPath, IIntegers argIndexes);
        object GetReleasedItemForm(TReleasedItemFormType argFormType, IEDMS_Vault argVault);
    }

    public static class IEDesignDataInterfaceHelper
    {
        public static object GetReleasedItemForm(this IEDesignDataInterface d, TReleasedItemFormType formType, IEDMS_Vault vault) => d.GetReleasedItemForm(formType, vault);
    }

    /// <summary>The host's static utilities.</summary>
    public static class Utils
    {
        /// <summary>The host's system folder (with a trailing separator), where its native modules live.</summary>
        public static string AltiumSystemPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public static string GetDownloadsFolderPath() =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

        public static IOptionsReader ServerOptionsReader(string argServerName) => HostStandIn.OptionsStore.Shared.GetOptionsReader(argServerName);
        public static IOptionsWriter ServerOptionsWriter(string argServerName) => HostStandIn.OptionsStore.Shared.GetOptionsWriter(argServerName);

        public static TaskDialogResult RunTaskDialogEx(string argTitle, string argText, List<string> argButtons, TaskDialogIcon argIcon,
            bool argShowVerification, string argVerificationText, ref bool argVerificationChecked) =>
            HostStandIn.TaskDialogs.Run(argTitle, argText, argButtons, argIcon, argShowVerification, argVerificationText, ref argVerificationChecked);

        public static bool MessageRouterSendCommandToModule(string argModuleCommand, ref string argParameters, object argContext) =>
            HostStandIn.CommandRouter.Route(argModuleCommand, ref argParameters, argContext, false);
        public static bool MessageRouterPostCommandToModule(string argModuleCommand, ref string argParameters, object argContext) =>
            HostStandIn.CommandRouter.Route(argModuleCommand, ref argParameters, argContext, true);

        public static TaskDialogResult RunTaskDialog(string argTitle, string argText, List<string> argButtons, TaskDialogIcon argIcon, bool argShowVerification)
        {
            bool verificationChecked = false;
            return RunTaskDialogEx(argTitle, argText, argButtons, argIcon, argShowVerification, string.Empty, ref verificationChecked);
        }

        /// <summary>A window handle passed over COM (a number or an IntPtr) as an IntPtr; anything else is zero.</summary>
        public static IntPtr ToIntPtr(object argValue)
        {
            switch (argValue)
            {
                case IntPtr p: return p;
                case uint u: return new IntPtr(u);
                case int i: return new IntPtr(i);
                case long l: return new IntPtr(l);
                case ulong ul: return new IntPtr((long)ul);
                default: return IntPtr.Zero;
            }
        }

        /// <summary>A hash of the string that does not change between runs (FNV-1a over its characters).</summary>
        public static int GetFxHashCode(string argValue)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in argValue ?? string.Empty) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public static bool MessageRouterSendCommandToModule(string argModuleCommand, string argParameters, object argContext) =>
            MessageRouterSendCommandToModule(argModuleCommand, ref argParameters, argContext);
    }
}
