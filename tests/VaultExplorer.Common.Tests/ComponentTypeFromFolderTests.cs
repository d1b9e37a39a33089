/*
 * Tests how FolderComponentTypeManager and VaultItemsMoveManager tag components with the component
 * type that a folder's template names. TypedFolder builds the chain the code follows: a
 * TemplateRevisionGUID parameter on the folder, a host pairing from template revision to type tag,
 * and tags in the vault's component type family. A component that already carries another type is
 * asked about through TaskDialogs. Its Answer delegate decides each reply, and its Shown list
 * records each prompt.
 */
using System.Linq;
using DXP;
using HostStandIn;
using VaultExplorer.Common.Managers;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>A folder whose template names a component type gives that type to the components in it.</summary>
    public class ComponentTypeFromFolderTests
    {
        private static (TestHost, Tag resistorType, Tag capacitorType) TypedFolder()
        {
            var h = new TestHost();
            h.Vault.ContentTypes[TestHost.ComponentContentType] = "Unified Component";
            var family = h.Vault.ComponentTypeTagFamily;
            var resistorType = h.Vault.AddTag(family, "Resistors");
            var capacitorType = h.Vault.AddTag(family, "Capacitors");
            // Each type tag is paired with a template revision. The folder names the resistor
            // template, so Resistors is the folder's type and Capacitors is only an existing type
            // that may be replaced.
            h.Host.Cmplib.Pair(resistorType.GUID, "TEMPLATE-REV-R").Pair(capacitorType.GUID, "TEMPLATE-REV-C");
            h.Resistors.SetParameter("TemplateRevisionGUID", "TEMPLATE-REV-R");
            // Shown is static, so it is cleared here to count only this test's prompts.
            TaskDialogs.Shown.Clear();
            return (h, resistorType, capacitorType);
        }

        /// <summary>
        /// Adds a component item with one revision whose comment is its HRID, optionally already
        /// tagged with a type.
        /// </summary>
        private static Item Component(TestHost h, string hrid, Folder folder, Tag type = null)
        {
            var item = h.Vault.AddItem(hrid, folder, TestHost.ComponentContentType);
            h.Vault.AddRevision(item, "1", comment: hrid);
            if (type != null) item.TagGUIDs.Add(type.GUID);
            return item;
        }

        [Fact]
        public void The_folder_type_goes_to_untyped_components_and_to_typed_ones_the_user_agrees_to()
        {
            var (h, resistorType, capacitorType) = TypedFolder();
            var agreed = Component(h, "CMP-0002", h.Resistors, capacitorType);
            h.Vault.Revisions.Last().Comment = ""; // a component without a comment is named by its HRID
            var declined = Component(h, "CMP-0003", h.Resistors, capacitorType);
            // Yes goes only to the prompt that mentions CMP-0002, so the test passes only if that
            // prompt names the component by its HRID.
            TaskDialogs.Answer = r => r.Text.Contains("CMP-0002") ? TaskDialogResult.TaskResultYes : TaskDialogResult.TaskResultNo;
            string error = null;

            Assert.True(new FolderComponentTypeManager(h.Vault, h.Resistors).ApplyComponentTypeFromFolderTemplate(ref error));

            Assert.Null(error);
            // There is one prompt per component already typed otherwise; the untyped Resistor
            // takes the folder's type without being asked.
            Assert.Equal(2, TaskDialogs.Shown.Count);
            Assert.Equal(new[] { resistorType.GUID }, h.Resistor.TagGUIDs);
            Assert.Equal(new[] { resistorType.GUID }, agreed.TagGUIDs);
            Assert.Equal(new[] { capacitorType.GUID }, declined.TagGUIDs);
        }

        [Fact]
        public void No_with_the_same_for_the_rest_box_keeps_every_later_typed_component_without_asking()
        {
            var (h, resistorType, capacitorType) = TypedFolder();
            // Three components, CMP-0002 to CMP-0004, all already typed as capacitors.
            var typed = Enumerable.Range(2, 3).Select(n => Component(h, "CMP-000" + n, h.Resistors, capacitorType)).ToList();
            TaskDialogs.Answer = r => { r.VerificationChecked = true; return TaskDialogResult.TaskResultNo; };
            string error = null;

            Assert.True(new FolderComponentTypeManager(h.Vault, h.Resistors).ApplyComponentTypeFromFolderTemplate(ref error));

            Assert.Single(TaskDialogs.Shown);
            Assert.All(typed, c => Assert.Equal(new[] { capacitorType.GUID }, c.TagGUIDs));
            Assert.Equal(new[] { resistorType.GUID }, h.Resistor.TagGUIDs);
        }

        [Fact]
        public void Components_moved_into_a_typed_folder_get_its_type_without_asking()
        {
            var (h, resistorType, _) = TypedFolder();
            var elsewhere = h.Vault.AddFolder("Inbox");
            var incoming = Component(h, "CMP-0009", elsewhere);
            // This item does not have the component content type, so it must stay untagged even
            // though it moves too.
            var document = h.Vault.AddItem("DOC-0001", elsewhere, "0C520D2A-E60C-11DF-B822-12313F0024A2");
            // This component is not in the moved list, so it checks that only moved items are
            // tagged.
            var stays = Component(h, "CMP-0010", elsewhere);
            var items = new InterfaceList();
            items.Add(incoming);
            items.Add(document);

            var result = VaultItemsMoveManager.MoveItemsInVault(items, h.Resistors.GUID, h.Vault);

            Assert.True(result.GetSuccess());
            Assert.Empty(TaskDialogs.Shown);
            Assert.Equal(new[] { resistorType.GUID }, incoming.TagGUIDs);
            Assert.Empty(document.TagGUIDs);
            Assert.Empty(stays.TagGUIDs);
            // The move tags only what was moved, not the components already in the target folder.
            Assert.Empty(h.Resistor.TagGUIDs);
        }

        [Fact]
        public void A_folder_without_a_template_or_whose_type_has_no_tag_changes_nothing()
        {
            var (h, _, capacitorType) = TypedFolder();
            string error = null;
            // The Components folder has no TemplateRevisionGUID, so nothing changes, yet the call
            // still succeeds.
            Assert.True(new FolderComponentTypeManager(h.Vault, h.Components).ApplyComponentTypeFromFolderTemplate(ref error));
            Assert.Empty(h.Resistor.TagGUIDs);

            // After the capacitor tag is removed, the folder points at a template whose paired
            // type has no tag; the call still succeeds, with no error and no change.
            h.Vault.Tags.Remove(capacitorType);
            h.Resistors.SetParameter("TemplateRevisionGUID", "TEMPLATE-REV-C");
            Assert.True(new FolderComponentTypeManager(h.Vault, h.Resistors).ApplyComponentTypeFromFolderTemplate(ref error));
            Assert.Empty(h.Resistor.TagGUIDs);
            Assert.Null(error);
        }
    }
}
