/*
 * Tests how AfsDataProvider reads component types and templates from the vault. Type tags form a
 * tree by parent, and each node carries its host-paired template revision. For template items,
 * only revisions past the initial lifecycle state are returned.
 */
using System.Linq;
using VaultExplorer.Common.Data.AfsDataProvider;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class ComponentTypesTests
    {
        private const string TemplateContentType = "D26647D6-2546-4945-852E-CDE06B7E55AD";

        [Fact]
        public void ComponentTypesFormATreeByParentWithTheirTemplates()
        {
            var host = new TestHost();
            var parts = host.Vault.AddTag(host.Vault.ComponentTypeTagFamily, "Parts");
            var resistors = host.Vault.AddTag(host.Vault.ComponentTypeTagFamily, "Resistors", parts);
            host.Vault.AddTag(host.Vault.ComponentTypeTagFamily, "Capacitors", parts);
            host.Host.Cmplib.Pair(resistors.GUID, "TEMPLATE-REV");

            var tree = new AfsDataProvider(host.Vault).GetAllComponentTypesTree();

            var root = Assert.Single(tree);
            // Each Id is the backslash-joined path from the root with a trailing backslash, here
            // Parts\ and, below, Parts\Resistors\.
            Assert.Equal(@"Parts\", root.Id);
            // Children come back sorted by name: Capacitors comes before Resistors, although it
            // was added after.
            Assert.Equal(new[] { "Capacitors", "Resistors" }, root.SubValues.Select(t => t.Value));
            var leaf = root.SubValues.Last();
            Assert.Equal(new[] { @"Parts\Resistors\", resistors.GUID, parts.GUID, "TEMPLATE-REV" }, new[] { leaf.Id, leaf.Guid, leaf.ParentGuid, leaf.TemplatesRevisionGuid });
            // Parts has no paired template, so its TemplatesRevisionGuid stays null.
            Assert.Null(root.TemplatesRevisionGuid);
            Assert.Equal("None", ComponentTypeInfo.NoneItem.Value);
        }

        [Fact]
        public void TemplatesAreTheTemplateRevisionsPastTheirInitialState()
        {
            var host = new TestHost();
            var template = host.Vault.AddItem("CMPT-001", host.Components, TemplateContentType, host.LifeCycle);
            var released = host.Vault.AddRevision(template, "1", host.Released);
            // Revision 2 is given no state, while revision 1 is Released; only revision 1 comes
            // back.
            host.Vault.AddRevision(template, "2");

            var templates = new AfsDataProvider(host.Vault).GetTemplatesRevisions();

            Assert.Equal(new[] { released.GUID }, templates.Select(r => r.GetGUID()));
        }
    }
}
