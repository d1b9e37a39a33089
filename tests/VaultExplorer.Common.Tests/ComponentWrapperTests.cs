/*
 * Tests a ComponentWrapper built from a vault search row. Import fills its fields and its
 * parameters, and StateColor follows the lifecycle state's text color. GetItem and GetRevision
 * then rebuild SDK objects from what was imported.
 */
using System.Drawing;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Managers;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ComponentWrapperTests
    {
        private const string OhmType = "B9F7C5E4-0C39-4F3B-8D6E-0D1F3A0E0F11";

        [Fact]
        public void ImportsASearchHitAndRebuildsItsItemAndRevision()
        {
            var host = new TestHost();
            // Registering a unit for the typed parameter lets the wrapper format the value 4700 as
            // 4.7kΩ.
            host.Host.ParameterUnits[OhmType] = "Ω";
            // CanDelete is set to false so the rebuilt item can be seen to carry it over.
            host.Resistor.CanDelete = false;
            host.ResistorRevision.SetParameter("Part No.", "RC0603").SetParameter("Resistance", "4700", OhmType, 4700);
            host.Vault.ChangeState(host.ResistorRevision, host.Released);
            host.Released.TextColor = "0000FF";
            var hit = host.Vault.RevisionRow(host.ResistorRevision);

            var component = new ComponentWrapper(new FolderSearchManager(host.Vault));
            component.Import(host.Vault, hit);

            Assert.Equal(new[] { host.ResistorRevision.GUID, "CMP-0001", @"Components\Resistors", "Released" },
                new[] { component.GUID, component.ItemHRID, component.Folder, component.State });
            // TextColor "0000FF" gives red, so the string is read with blue first and red last.
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), component.StateColor.ToArgb());
            host.Planned.TextColor = "";
            component.LifeCycleState = host.Planned;
            // An empty TextColor falls back to black.
            Assert.Equal(Color.Black.ToArgb(), component.StateColor.ToArgb());
            Assert.Equal("RC0603", component.Parameters["Part No."]);
            Assert.Equal("4.7kΩ", component.Parameters["Resistance"]);
            Assert.False(component.Parameters.ContainsKey("LifeCycle"));
            // Typed parameter lookup ignores case: RESISTANCE finds Resistance.
            Assert.Equal(OhmType, component.GetTypedParamTypeByName("RESISTANCE"));

            var item = component.GetItem();
            Assert.Equal(new[] { host.Resistor.GUID, "CMP-0001", host.LifeCycle.GUID }, new[] { item.GetGUID(), item.GetHRID(), ((HostStandIn.Item)item).LifeCycleDefinitionGUID });
            Assert.Equal(new[] { true, false }, new[] { item.GetCanRead(), item.GetCanDelete() });
            var revision = component.GetRevision();
            Assert.Equal(new[] { host.ResistorRevision.GUID, "1", host.Resistor.GUID }, new[] { revision.GetGUID(), revision.GetRevisionId(), revision.GetItemGUID() });
            // With a typed parameter present, only typed parameters are carried over.
            Assert.Equal("4.7kΩ", revision.GetParameterByName("Resistance"));
            Assert.Null(revision.GetParameterByName("Part No."));
            // A second GetRevision returns the same object, so the revision is built once and then
            // kept.
            Assert.Same(revision, component.GetRevision());
            component.LifeCycleState = null;
            // Clearing the state clears both its name and its color, which becomes Color.Empty
            // rather than black.
            Assert.Equal((null, Color.Empty), (component.State, component.StateColor));
        }
    }
}
