/*
 * Covers LibraryHelper.TryToChooseLibrary, which shows a modal open-file dialog and returns the
 * chosen path. Because the dialog blocks, Pick starts a WinForms timer before the call. The timer
 * finds the open dialog, then types the file name and presses Open, or closes the dialog to
 * cancel. Three cases are checked: a file of a supported type, a cancel, and an empty extension
 * list.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VaultExplorer.Common.Utils;
using Xunit;

namespace VaultExplorer.Common.Tests
{
    /// <summary>Picking a library file in the open dialog, as the folder view's "add library" does.</summary>
    public class LibraryHelperTests
    {
        /// <summary>Runs the picker with the user typing the file name (or cancelling when null).</summary>
        private static (bool, string) Pick(string fileName, string[] extensions)
        {
            // The dialog runs its own message loop, so the timer's Tick still fires while
            // TryToChooseLibrary blocks.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault();
                // The dialog may not be open yet. The timer keeps running and tries again on the
                // next tick.
                if (dialog == null) return;
                // Stopped before acting, so the dialog is handled only once.
                timer.Stop();
                var controls = dialog.Controls.Cast<Control>().ToList();
                if (fileName == null) { dialog.Close(); return; }
                // The editable drop-down combo box is the file-name field.
                controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
            // The timer is disposed even when the call throws.
            try { return (LibraryHelper.TryToChooseLibrary(extensions, out var path), path); } finally { timer.Dispose(); }
        }

        [Fact]
        public void The_file_the_user_picks_is_returned_and_cancelling_returns_nothing()
        {
            var library = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".SchLib");
            File.WriteAllText(library, "lib");
            var all = LibraryHelper.SupportedLibraryFileExtensions.ToArray();

            Assert.Equal((true, library), Pick(library, all));
            // A cancel returns false and an empty string, not null.
            Assert.Equal((false, ""), Pick(null, all));
            // With no allowed extensions the same file is refused.
            Assert.Equal((false, ""), Pick(library, new string[0]));
        }
    }
}
