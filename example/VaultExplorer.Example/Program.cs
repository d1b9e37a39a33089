using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using HostStandIn;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Example
{
    /// <summary>
    /// Plays the host: sets the host stand-in with a small vault, composes the library's services
    /// the way the host does, and prints what a few jobs return.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new Host(Path.Combine(Path.GetTempPath(), "VaultExplorer.Example"));
            var vault = host.AddVault("Main Vault");
            host.AddVault("Archive").Hidden = true;
            var lifeCycle = vault.AddLifeCycleDefinition("Basic");
            var planned = lifeCycle.AddState("Planned", "808080");
            var released = lifeCycle.AddState("Released", "00FF00");
            var components = vault.AddFolder("Components");
            var resistors = vault.AddFolder("Resistors", components);
            var item = vault.AddItem("CMP-0001", resistors, "CB3C11C4-E317-11DF-B822-12313F0024A2", lifeCycle, "10k resistor");
            vault.ChangeState(vault.AddRevision(item, "1"), released, "approved");
            host.Install();

            // The host's composition root: the library's parts, with the container exported too.
            // Mono has no WPF, so the catalog takes the exported types rather than scanning every
            // member of the assembly.
            var parts = typeof(VaultManager).Assembly.GetTypes().Where(t => t.IsDefined(typeof(ExportAttribute), false));
            var container = new CompositionContainer(new TypeCatalog(parts));
            container.ComposeExportedValue(container);
            container.GetExportedValue<IComponentCompositionService>();

            Console.WriteLine("Vaults: " + string.Join(", ", VaultManager.Instance.GetAllVaults().Select(v => v.GetHRID())));
            Console.WriteLine("Folder path: " + new FolderSearchManager(vault).GetFolderPathByGUID(resistors.GUID));
            var lifeCycles = ComponentCompositionService.Instance.TryResolve<ILifeCyclesProviderService>();
            var states = lifeCycles.GetAllLifeCyclesAsync(vault.GetVaultGUID(), false).Result;
            Console.WriteLine("Life-cycle states: " + string.Join(", ", states.Select(s => s.GetHRID())));
        }
    }
}
