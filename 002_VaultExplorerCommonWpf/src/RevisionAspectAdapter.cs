/*
 * Concrete revision aspect adapter with no code of its own: it forwards its arguments to the base
 * constructor and also declares IBorderlessAspect.
 */
using System.Windows.Controls;
using VaultExplorer.Controls.Interfaces;

namespace VaultExplorer.Common.Wpf
{
    public class RevisionAspectAdapter : BaseRevisionAspectWpfFormAdapter, IBorderlessAspect
    {
        public RevisionAspectAdapter(UserControl argFrm, ViewModels.RevisionAspectViewModelBase model, bool wpfOnly) : base(argFrm, model, wpfOnly)
        {
        }
    }
}
