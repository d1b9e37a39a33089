/*
 * Provides a name-to-container map for DXP built on an interface list of PairNamedInterface items.
 * Only entries that advertise "EDMS_PairNamedInterface" count as pairs. TryGetValue scans by name
 * and takes the first match. Internal_NewPair appends a new pair without checking whether the name
 * already exists.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class NamedInterfaceList : InterfaceList, IEDMS_NamedInterfaceList
    {
        #region "IEDMS_NamedInterfaceList"

        [DispId(4420)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetPair(int argi)
        {
            var lIntfObj = Get(argi);

            // List items that are not SupportService objects advertising the pair service give
            // null, so TryGetValue skips them.
            if (lIntfObj is SupportService lService && lService.SupportsService("EDMS_PairNamedInterface"))
                return lIntfObj;
            return null;
        }

        [DispId(4421)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool TryGetValue(string argName, out IEDMS_InterfaceContainer argValue)
        {
            for (int i = 0; i < GetCount(); i++)
            {
                var pair = Internal_GetPair(i) as IEDMS_PairNamedInterface;
                // The name is compared with ordinal equality, and the lowest index wins when names
                // repeat. A miss leaves argValue null and returns false.
                if (pair != null && pair.GetName().Equals(argName))
                {
                    argValue = pair.GetValue();
                    return true;
                }
            }
            argValue = null;
            return false;
        }

        [DispId(4422)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_NewPair(string argName, object argValue, out int argIndex)
        {
            // An argValue that does not implement IEDMS_InterfaceContainer is stored as null.
            // argIndex receives the position the new pair got in the list.
            var pair = new PairNamedInterface(argName, argValue as IEDMS_InterfaceContainer);
            argIndex = this.Add(pair);
            return pair;
        }

        #endregion

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "EDMS_NamedInterfaceList";
        }
    }
}
