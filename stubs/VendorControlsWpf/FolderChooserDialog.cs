// Stand-in for the vendor's WPF controls library: the folder chooser, shown here as the Windows
// Forms folder browser (no WPF type, so it also works under Mono).
using System.Windows.Forms;

namespace Altium.Controls.Wpf.FileDialogs
{
    public static class FolderChooserDialog
    {
        /// <summary>True when the user chose a folder; path is then that folder, else null.</summary>
        public static bool Show(string title, string initialFolder, out string path)
        {
            using (var dialog = new FolderBrowserDialog { Description = title, SelectedPath = initialFolder ?? string.Empty })
            {
                var chosen = dialog.ShowDialog() == DialogResult.OK;
                path = chosen ? dialog.SelectedPath : null;
                return chosen;
            }
        }
    }
}
