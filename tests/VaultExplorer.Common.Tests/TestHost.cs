using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using HostStandIn;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using Xunit;

// The library keeps process-wide state (GlobalVars, VaultManager.Instance, MEF's Instance), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VaultExplorer.Common.Tests
{
    /// <summary>
    /// The host's part for a test: a host stand-in with one small vault, installed as the host
    /// installs itself before it loads the library.
    /// </summary>
    internal sealed class TestHost
    {
        public const string ComponentContentType = "CB3C11C4-E317-11DF-B822-12313F0024A2";

        public Host Host { get; }
        public MemoryVault Vault { get; }
        public LifeCycleDefinition LifeCycle { get; }
        public LifeCycleState Planned { get; }
        public LifeCycleState Released { get; }
        public Folder Components { get; }
        public Folder Resistors { get; }
        public Item Resistor { get; }
        public Revision ResistorRevision { get; }

        public TestHost()
        {
            var root = Path.Combine(Path.GetTempPath(), "VaultExplorer.Tests", Path.GetRandomFileName());
            Host = new Host(root);
            Vault = Host.AddVault("Main Vault");
            LifeCycle = Vault.AddLifeCycleDefinition("Basic");
            Planned = LifeCycle.AddState("Planned", "808080");
            Released = LifeCycle.AddState("Released", "00FF00");
            Components = Vault.AddFolder("Components");
            Resistors = Vault.AddFolder("Resistors", Components);
            Resistor = Vault.AddItem("CMP-0001", Resistors, ComponentContentType, LifeCycle, "10k resistor");
            ResistorRevision = Vault.AddRevision(Resistor, "1");
            Host.Install();
            VaultManager.Instance.GetAllVaults(true);
        }

        /// <summary>
        /// Composes the library's exported services once, in a container that exports itself, as
        /// the host does; ComponentCompositionService.Instance is set from then on.
        /// </summary>
        public static IComponentCompositionService Services
        {
            get
            {
                if (ComponentCompositionService.Instance == null)
                {
                    var parts = typeof(VaultManager).Assembly.GetTypes().Where(t => t.IsDefined(typeof(ExportAttribute), false));
                    var container = new CompositionContainer(new TypeCatalog(parts));
                    container.ComposeExportedValue(container);
                    container.GetExportedValue<IComponentCompositionService>();
                }

                return ComponentCompositionService.Instance;
            }
        }
    }
}
