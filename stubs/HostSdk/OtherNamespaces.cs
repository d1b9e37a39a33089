// Stand-in for the host program's SDK: the parts under its other namespaces (EDP's utilities, the
// schematic editor's SCH, the component library's ComponentLib, and the vault-flag adapter).
using System;
using DXP;

namespace EDP
{
    /// <summary>The vault-data module's static entry points. The caller sets the objects behind them.</summary>
    public static class Utils
    {
        public static IEDMS_VaultManager VaultManager { get; set; }
        public static IEDMS_DXPServerManager DXPServerManager { get; set; }
        public static IEDMS_VaultFileCache VaultFileCache { get; set; }

        public static IEDMS_VaultManager GetVaultManager() => VaultManager;
        public static IEDMS_DXPServerManager GetDXPServerManager() => DXPServerManager;
        public static IEDMS_VaultFileCache GetEDMS_VaultFileCache() => VaultFileCache;

        /// <summary>Licence question: answers no.</summary>
        public static bool IsFeatureAllowed(string argFeatureName) => false;

        /// <summary>Licence question: answers no.</summary>
        public static bool IsHarnessDesignAvailable() => false;

        /// <summary>The host's formatter of real parameter values; the caller sets it.</summary>
        public static IParameterValueConvertorFactory ParameterValueConvertorFactory { get; set; }

        public static IParameterValueConvertorFactory CreateEDMS_ParameterValueConvertorFactory() => ParameterValueConvertorFactory;
        public static IEDM_RawSearchOptions CreateEDMS_RawSearchOptions() => new HostStandIn.RawSearchOptions();
        public static IEDM_RawSearchBaseOptions CreateEDMS_RawSearchBaseOptions() => new HostStandIn.RawSearchOptions();
        public static IEDM_SearchOptions CreateEDMS_SearchOptions() => new HostStandIn.SearchOptions();

        /// <summary>Makes the module's item popup; the caller (the host, a test) sets it. Null when unset.</summary>
        public static Func<IEDesignData_VaultAspectItemsPopup> VaultAspectItemsPopupFactory { get; set; }

        public static IEDesignData_VaultAspectItemsPopup CreateEDesignData_VaultAspectItemsPopup() => VaultAspectItemsPopupFactory?.Invoke();

        /// <summary>Licence question (harness design editable): answers view-only.</summary>
        public static bool IsHarnessDesignViewOnly() => true;

        /// <summary>Licence question (system-level design editable): answers view-only.</summary>
        public static bool IsSystemLevelDesignViewOnly() => true;
    }
}

namespace SCH
{
    /// <summary>A server object whose state the host saves and restores as a parameter string.</summary>
    public interface IServerModel2
    {
        string GetState_Parameters();
        void SetState_Parameters(string argValue);
    }
}

namespace ComponentLib
{
    public interface IComponentTypeComponentTemplatePair
    {
        string GetComponentTypeGUID();
        string GetComponentTemplateRevisionGUID();
    }

    /// <summary>The component-library module.</summary>
    public interface ICmplibManager
    {
        IInterfaceList GetComponentTypeComponentTemplatePairList();
    }
}

namespace Altium.SDK
{
    public static class VaultFlagSetAdapter
    {
        /// <summary>Flags for a call that completes before it returns.</summary>
        public static TEDMS_VaultFlagSet Transactional => new TEDMS_VaultFlagSet(TEDMS_VaultFlag.eEDMVF_Default);
    }
}
