/*
 * Answers service-name checks for "ReleasedItemForm_ModalAction_FactoriesAccessible" and logs each
 * check with its name and result. Its two factory getters share dispatch IDs 3499 and 3500 with
 * RevisionDetailsFrame; each logs the call and returns null.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.RevisionEntities
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ReleasedItemForm : SupportService, IReleasedItemForm_ModalAction_FactoriesAccessible
    {
        [DispId(3499)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetReleasedItemFormFactory()
        {
            Logger.Debug(" call for GetReleasedItemFormFactory");
            return null;
        }

        [DispId(3500)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetModalActionFactory()
        {
            Logger.Debug(" call for GetModalActionFactory");
            return null;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            bool result = base.SupportsServiceImpl(argServiceName) || argServiceName == "ReleasedItemForm_ModalAction_FactoriesAccessible";
            // Logged for every query, matched or not, so each service probe leaves a trace.
            Logger.Debug("Support service call ReleasedItemForm_ModalAction_FactoriesAccessibleServiceName {0}. Result = {1}",argServiceName, result);
            return result;
        }
    }
}
