/*
 * Wraps a Windows Forms control as an external form component and hands two settable objects, a
 * revision details frame and a released item form, to automation callers. Each automation getter
 * goes through a public virtual method, so a subclass can return something other than the stored
 * property.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DXP;

namespace VaultExplorer.Common.Entities.SDK.RevisionEntities
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ExternalFormComponentRevisionDetails : ExternalFormComponent, IExternalRevisionDetailsFrame
    {
        public ExternalFormComponentRevisionDetails(Control argControl) : base(argControl)
        {}

        /// <summary>
        /// Both properties start null, and the getters return null until a caller assigns them.
        /// </summary>
        public RevisionDetailsFrame RevisionDetailsFrame { get; set; }

        public ReleasedItemForm ReleasedItemForm { get; set; }

        [DispId(3501)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetReleasedItemForm_ModalAction_FactoriesAccessible()
        {
            // Delegating here, rather than reading the property directly, lets an override of the
            // virtual getter take effect for automation callers.
            return GetReleasedItemForm_ModalAction_FactoriesAccessible();
        }

        [DispId(3377)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetRevisionDetailsFrame()
        {
            return GetRevisionDetailsFrame();
        }

        public virtual object GetRevisionDetailsFrame()
        {
            return RevisionDetailsFrame;
        }

        public virtual object GetReleasedItemForm_ModalAction_FactoriesAccessible()
        {
            return ReleasedItemForm;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "ExternalRevisionDetailsFrame";
        }
    }
}
