using System.Windows.Forms;

namespace VaultExplorer.Common.Managers.SkinManager
{
    /// <summary>
    /// The WinForms form that hosts a revision aspect and takes the current skin (Style.ApplySkin).
    /// </summary>
    public class BaseForm : Form
    {
    }
}
