/*
 * Presents a fixed number of IWideStrings items to automation callers without building them up
 * front. The constructor keeps a count, an opaque source object and a conversion delegate, and
 * each index request calls that delegate with the source and the index. Nothing is cached, so
 * asking for the same index twice runs the conversion twice.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class EDMS_WideStringsListOnDemand : InterfaceListOnDemand, IEDMS_WideStringsList
    {
        private int count;

        private object sourceList;

        private GetWideStringsFromSourceItem getWideStringsFromSourceItemMethod;

        /// <summary>
        /// Receives the stored source object and the requested index. Deciding which indexes are
        /// valid is left to the delegate's implementation.
        /// </summary>
        public delegate IWideStrings GetWideStringsFromSourceItem(object source, int index);

        public EDMS_WideStringsListOnDemand(int argCount, object argSourceList, GetWideStringsFromSourceItem convertMethod)
        {
            if (argSourceList == null)
            {
                throw new ArgumentNullException("argSourceList");
            }

            if (convertMethod == null)
            {
                throw new ArgumentNullException("convertMethod");
            }

            // The count is taken as given and is not checked against the source, so it may be
            // zero.
            count = argCount;
            sourceList = argSourceList;
            getWideStringsFromSourceItemMethod = convertMethod;
        }

        protected override int InternalGetCount()
        {
            return count;
        }

        protected IWideStrings GetWideStringsByIndex(int argi)
        {
            return getWideStringsFromSourceItemMethod(sourceList, argi);
        }

        [DispId(4531)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetWideStrings(int argi)
        {
            return GetWideStringsByIndex(argi);
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "EDMS_WideStringsList";
        }

    }

}
