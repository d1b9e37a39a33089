/*
 * Tests moving items, folders and projects to the trash. World builds one vault with a used
 * component and an unused one, a footprint linked from the unused component, and a project folder.
 * The project folder holds a design that uses the first component and a package whose revision
 * names the project. The service's private DeleteItems, DeleteRelatedItems and GetProjectsClient
 * are invoked by reflection with a vault client carrying the vault's session. The confirmation and
 * summary models are built from what those calls return.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.ProjectsProxy;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Services.Deletion;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Project;
using Xunit;

namespace VaultExplorer.Common.Tests.Wpf
{
    /// <summary>
    /// Job 7, Move to Trash. SoftDeletionService's entries open WPF dialogs first, so the tests run the
    /// confirmation and summary models and the service's own deletion steps (private, reached by
    /// reflection) against the vault and projects service stand-ins.
    /// </summary>
    public class DeletionTests
    {
        /// <summary>
        /// Content-type identifiers given to the design and package items in World.
        /// </summary>
        private const string DesignType = "0A3E3E4B-1D2C-4C84-A9C4-6B1A5A1D0001";
        private const string PackageType = "B953ABBB-897D-493B-96D2-85DABE1896C4";

        private sealed class Portal : IDXPAltiumPortal
        {
            public string PortalSessionHandle() => "portal-ticket";
        }

        private sealed class World
        {
            public readonly TestHost Host = new TestHost();
            public readonly Item Used, Free, Footprint, Package;
            public readonly Folder Project;
            public readonly SoftDeletionService Service = new SoftDeletionService();

            public World()
            {
                var vault = Host.Vault;
                // The vault's service address is built from its GUID. Client() derives its address
                // from it through VaultServiceUrlHelper.
                vault.ServiceUrl = "http://localhost:9780/vault/" + vault.GUID;
                Host.Host.Portal = new Portal();
                new ServerManager().Install().Discovery.ProjectsUrl = "http://localhost:9780/projects";
                Used = Host.Resistor;
                // ComponentType gives the group header. Both components read "Resistors\", so the
                // confirmation shows one group of 2.
                Host.ResistorRevision.SetParameter("ComponentType", "Resistors\\");
                Free = vault.AddItem("CMP-0002", Host.Resistors, TestHost.ComponentContentType, Host.LifeCycle);
                var freeRevision = vault.AddRevision(Free, "1").SetParameter("ComponentType", "Resistors\\");
                Footprint = vault.AddItem("FP-0001", Host.Resistors, "FOOTPRINT");
                // Only Free's revision links to the footprint, so deleting Used and Free lists
                // FP-0001 as the one related item.
                vault.AddLink(freeRevision, vault.AddRevision(Footprint, "1", comment: "0402"), "footprint");
                Project = vault.AddFolder("Board", typeGuid: SoftDelete.ProjectFolderType);
                var design = vault.AddItem("PCB-0001", Project, DesignType);
                // The design's link to Used's revision is what makes Used count as used.
                vault.AddLink(vault.AddRevision(design, "1"), Host.ResistorRevision, "uses");
                Package = vault.AddItem("MP-0001", Project, PackageType);
                // Manufactures holds the project folder's GUID, tying this package to the project.
                vault.AddRevision(Package, "1").SetParameter("Manufactures", Project.GUID);
            }

            public List<IULB_ItemRevision> RevisionsOf(params Item[] items) =>
                Host.Vault.Revisions.Where(r => items.Any(i => i.GUID == r.ItemGUID)).Cast<IULB_ItemRevision>().ToList();

            /// <summary>
            /// GetMethod returns null for a wrong name, and calling Invoke on that null throws a
            /// NullReferenceException.
            /// </summary>
            public T Call<T>(string method, params object[] args) =>
                (T)typeof(SoftDeletionService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service, args);

            public VaultClientSM Client() =>
                new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(Host.Vault)) { SessionID = Host.Vault.GetSessionHandle() };

            /// <summary>
            /// Deletes the given GUIDs in manual mode through a fresh client.
            /// </summary>
            public List<ALU_EditResult> Delete(params string[] guids) =>
                Call<List<ALU_EditResult>>("DeleteItems", Client(), guids.ToList(), Host.Vault, SoftDeleteMode.Manual);
        }

        [Fact]
        public void TheConfirmationGroupsTheComponentsAndListsWhatGoesWithThem()
        {
            var world = new World();
            // Usage is awaited lazily. Its result lists only Used as used, because the design
            // links to it.
            var data = new SoftDeletionData(world.Host.Vault, new List<IULB_Item> { world.Used, world.Free }, world.RevisionsOf(world.Used, world.Free));

            var model = new SoftDeleteConfirmationModel(data);

            Assert.Equal(new[] { "Resistors (2)" }, model.ItemGroups.Select(g => g.Header));
            Assert.Equal("Delete components?", model.QuestionForUser);
            Assert.Equal(new[] { "FP-0001" }, model.RelatedItems.Select(r => r.Hrid));
            Assert.Equal("related items (1)", model.ShowRelatedItemsButtonText);
            // The trash address is derived from the vault's service address.
            Assert.Equal("http://localhost:9780/Trash", model.TrashUrl.AbsoluteUri);
            Assert.Equal(new[] { world.Used.GUID }, data.Usage.Value.Result.SoftDeleteItemsUsage.UsedItemGuids);
        }

        [Fact]
        public void ItemsGoToTheTrash_PackagesThroughTheProjectsService_AndTheSummaryNamesWhatWasDeleted()
        {
            var world = new World();
            var vault = world.Host.Vault;

            // Used was not asked for, so it stays among the vault's items while the package and
            // Free go to the trash.
            var results = world.Delete(world.Package.GUID, world.Free.GUID);
            Assert.True(results.All(r => r.Success));
            Assert.Contains(world.Package, vault.Trash);
            Assert.Contains(world.Free, vault.Trash);
            Assert.Contains(world.Used, vault.Items);

            // An item never added to the vault. Deleting its GUID gives a failed result whose
            // status is "Item not found.".
            var ghost = new Item { HRID = "CMP-GONE" };
            var items = new List<IULB_Item> { world.Used, world.Footprint, ghost };
            results = world.Delete(world.Footprint.GUID, ghost.GUID);
            // The message names only the successful deletion, FP-0001, while the per-item results
            // carry the failure's status message.
            var summary = new SummaryDeletionResultViewModel(items, world.RevisionsOf(world.Used), results, new List<SoftDeleteItemRelation>());
            Assert.Equal("FP-0001 was successfully deleted.", summary.MessageText);
            Assert.Equal(new[] { "Item not found." }, summary.ItemsDeletionResults.Select(r => r.StatusMessage));

            // Of two chosen folders the first fails; the summary names the one that went.
            var folders = new List<IULB_Folder> { new Folder { HRID = "GONE" }, world.Host.Resistors };
            // The first folder does not exist, so only the Resistors folder's result succeeds.
            var folderResults = world.Client().SoftDeleteFolders2(folders.Select(f => f.GetGUID()).ToList(), SoftDeleteMode.Manual, null);
            Assert.Equal("Resistors folder was successfully deleted.", new SummaryDeletionResultViewModel(folderResults, folders).MessageText);
        }

        [Fact]
        public async Task RelatedItemsGoOnceEachLeavingOutTheSelection_AndAPackageGoesOnce()
        {
            var world = new World();
            var vault = world.Host.Vault;
            // A third component uses the footprint too, and the used component that the user excludes.
            var other = vault.AddItem("CMP-0003", world.Host.Resistors, TestHost.ComponentContentType, world.Host.LifeCycle);
            var otherRevision = vault.AddRevision(other, "1");
            // Other links to the footprint as well, so the footprint is reached from two selected
            // items but must be deleted once.
            vault.AddLink(otherRevision, vault.Revisions.Single(r => r.ItemGUID == world.Footprint.GUID), "footprint");
            vault.AddLink(otherRevision, world.Host.ResistorRevision, "uses");
            var data = new SoftDeletionData(vault, new List<IULB_Item> { world.Used, world.Free, other }, world.RevisionsOf(world.Used, world.Free, other));

            // Free and other are the items being deleted. Used is in the selection but not being
            // deleted, and only the footprint comes back, as the single result.
            var results = world.Call<List<ALU_EditResult>>("DeleteRelatedItems", await data.Usage.Value,
                new List<string> { world.Free.GUID, other.GUID }, data.ItemsGuids, world.Client(), vault);
            Assert.Equal(new[] { world.Footprint.GUID }, results.Where(r => r.Success).Select(r => r.GUID));
            Assert.Single(results);
            Assert.Contains(world.Used, vault.Items);

            // A second revision naming the same project must still give one result for the
            // package.
            vault.AddRevision(world.Package, "2").SetParameter("Manufactures", world.Project.GUID);
            Assert.True(world.Delete(world.Package.GUID).Single().Success);
        }

        [Fact]
        public void WithoutTheServerOrdinaryItemsStillGoToTheTrash()
        {
            var world = new World();
            // Removes the server manager World installed. Plain components still delete through
            // the vault client.
            EDP.Utils.DXPServerManager = null;

            Assert.True(world.Delete(world.Free.GUID).Single().Success);
            Assert.Contains(world.Free, world.Host.Vault.Trash);
        }

        [Fact]
        public void AProjectWithReleasesAndPackagesAsksAgain_AndShowsItsDetailsPage()
        {
            var world = new World();
            // Builds the projects client the service would use, from the server set up in World.
            var client = world.Call<ProjectsClient>("GetProjectsClient", world.Host.Vault);

            var model = new ProjectSoftDeleteWhenContainsReleasesAndPackagesConfirmationModel(
                client.GetProjectReleasesAndPackagesSummary(world.Project.GUID), world.Host.Vault, world.Project);
            // The summary counts one release and one package for the project.
            Assert.Equal(new[] { "Releases (1)", "Packages (1)" }, model.ReleasesAndPackages.Select(r => r.Header));

            // Clears recorded commands, so the single matching entry comes from the details
            // command.
            CommandRouter.Clear();
            model.ShowDetailsCommand.Execute(null);
            // Parameters is a '|'-separated list, and the details page is opened through a
            // WorkspaceManager:ShowInWebUI command naming the project's GUID.
            var parameters = CommandRouter.Commands.Single(c => c.ModuleCommand == "WorkspaceManager:ShowInWebUI").Parameters.Split('|');
            Assert.Contains("ManagedProjectGUID=" + world.Project.GUID, parameters);
        }
    }
}
