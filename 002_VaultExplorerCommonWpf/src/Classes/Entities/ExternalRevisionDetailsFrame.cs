/*
 * COM-visible holder that exposes a revision details frame and a released item form to late-bound
 * callers through fixed dispatch IDs. It reports support for the ExternalFormHolder and
 * ExternalRevisionDetailsFrame service names on top of whatever the SupportService base supports.
 * Both objects come from the constructor and are returned as given.
 */
using DXP;
using System.Runtime.InteropServices;
using VaultExplorer.Common.Entities.SDK.RevisionEntities;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Wpf.Classes.Entities
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ExternalRevisionDetailsFrame : SupportService, IExternalRevisionDetailsFrame, IExternalFormHolder, IWpfExternalFormHolder
    {
        private readonly RevisionDetailsFrame revisionDetailsFrame;
        private readonly ReleasedItemForm releasedItemForm;

        public ExternalRevisionDetailsFrame(RevisionDetailsFrame frame, ReleasedItemForm form)
        {
            revisionDetailsFrame = frame;
            releasedItemForm = form;
        }

        [DispId(3501)]
        public object Internal_GetReleasedItemForm_ModalAction_FactoriesAccessible() => releasedItemForm;

        [DispId(3377)]
        public object Internal_GetRevisionDetailsFrame() => revisionDetailsFrame;

        [DispId(69)]
        public object Internal_GetParentWindow() => 0u;

        [DispId(70)]
        public void SetDialogHandle(object argHandle)
        {

        }

        [DispId(71)]
        public void UpdateCaption()
        {

        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            // The base is asked first, and the extra name comparisons are exact and
            // case-sensitive.
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "ExternalFormHolder" || argServiceName == "ExternalRevisionDetailsFrame";
        }
    }
}
