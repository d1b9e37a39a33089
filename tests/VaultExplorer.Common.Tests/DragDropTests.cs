/*
 * Tests DragDropObjectDxp as the host sees it through IDragDropVaultComponent. The host reads its
 * parameter string, its revision HRID and its selection, and gets a cursor handle for each cursor
 * index.
 */
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    public class DragDropTests
    {
        [Fact]
        public void HostReadsTheDraggedComponentAndGetsCursorHandlesForItsIndexes()
        {
            var host = new TestHost();
            var selection = new InterfaceListDxp();
            selection.Add(host.Resistor);
            var payload = new DragDropObjectDxp { Vault = host.Vault, Item = host.Resistor, Revision = host.ResistorRevision, ContentTypeGUID = host.Resistor.ContentTypeGUID };
            payload.SetSelectedItems(selection);

            IDragDropVaultComponent dragged = payload;
            // The parameters are key=value pairs joined by a vertical bar, ordered vault, item,
            // revision and content type.
            Assert.Equal($"VaultGUID={host.Vault.GUID}|ItemGUID={host.Resistor.GUID}|RevisionGUID={host.ResistorRevision.GUID}|ContentTypeGUID={TestHost.ComponentContentType}",
                dragged.GetParameters());
            // The revision HRID joins the item HRID and the revision id with a hyphen: CMP-0001
            // and 1 give CMP-0001-1.
            Assert.Equal("CMP-0001-1", dragged.GetRevisionHRID());
            Assert.Same(selection, dragged.Internal_GetSelectedItems());

            dragged.SetCursorIndex((int)CursorIndex.crDrag);
            var drag = dragged.GetCursor();
            dragged.SetCursorIndex((int)CursorIndex.crMultiDrag);
            var multiDrag = dragged.GetCursor();
            dragged.SetCursorIndex((int)CursorIndex.crNone);
            var none = dragged.GetCursor();
            // An index outside the cursor enum falls back to the default cursor.
            dragged.SetCursorIndex(-5);
            Assert.Equal((uint)Cursors.Default.Handle, dragged.GetCursor());
            // crNone maps to the No cursor; the two drag cursors are their own non-zero handles
            // and differ from each other.
            Assert.Equal((uint)Cursors.No.Handle, none);
            Assert.NotEqual(0u, drag);
            Assert.NotEqual(drag, multiDrag);
            Assert.NotEqual((uint)Cursors.Default.Handle, drag);
        }
    }
}
