/*
 * Holds a mutable name/container pair that NamedInterfaceList stores. It answers
 * "EDMS_PairNamedInterface", which is the service name NamedInterfaceList checks before it treats
 * an item as a pair.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class PairNamedInterface : SupportService, IEDMS_PairNamedInterface
    {
        private string name;
        private IEDMS_InterfaceContainer value;
        /// <summary>
        /// Both values are stored as given, null included. Unlike SetValue, no cast happens here.
        /// </summary>
        public PairNamedInterface(string argName, IEDMS_InterfaceContainer argValue)
        {
            name = argName;
            value = argValue;
        }

        [DispId(4416)]
        public string GetName()
        {
            return name;
        }

        [DispId(4417)]
        public void SetName(string argValue)
        {
            name = argValue;
        }

        [DispId(4418)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetValue()
        {
            // Returns the container as a plain object for dispatch callers. It may be null.
            return value;
        }

        [DispId(4419)]
        public void SetValue(object argValue)
        {
            // Any object implementing the container interface is kept; any other object
            // becomes null.
            value = argValue as IEDMS_InterfaceContainer;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "EDMS_PairNamedInterface";
        }
    }
}
