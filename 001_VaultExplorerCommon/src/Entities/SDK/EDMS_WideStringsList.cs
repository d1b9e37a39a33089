/*
 * Provides a DXP list whose items are string lists (IWideStrings), for example the rows of a grid
 * export. It builds on InterfaceListDxp for storage and adds a typed accessor and the
 * "EDMS_WideStringsList" service name.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class EDMS_WideStringsList :  InterfaceListDxp, IEDMS_WideStringsList
    {
        #region IEDMS_WideStringsList

        protected virtual IWideStrings GetWideStringsByIndex(int argi)
        {
            // An item that is not an IWideStrings gives null. Subclasses can override this to
            // change how a row is obtained.
            return Get(argi) as IWideStrings;
        }

        [DispId(4531)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetWideStrings(int argi)
        {
            return GetWideStringsByIndex(argi);
        }

        #endregion

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) ||
                   argServiceName == "EDMS_WideStringsList";
        }
    }
}
