/*
 * Provides the base for a DXP interface list whose size is reported on demand by subclasses. Only
 * GetCount works: it returns InternalGetCount, which is -1 by default. The other list members log
 * a debug message and return null or -1. SetCount does nothing at all.
 */
using System.Runtime.InteropServices;
using VaultExplorer.Common.Managers;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public abstract class InterfaceListOnDemand : SupportService, IInterfaceList
    {
        private void LogNotImplemented()
        {
            Logger.Debug("This method of InterfaceListOnDemand not implemented");
        }

        #region "AbstractInterfaceListOnDemand"

        /// <summary>
        /// Subclasses override this to supply the count. The -1 default lets callers tell that no
        /// subclass value exists.
        /// </summary>
        protected virtual int InternalGetCount() => -1;

        #endregion

        #region "IInterfaceList"

        [DispId(1857)]
        public object Get(int argIndex)
        {
            LogNotImplemented();
            return null;
        }

        [DispId(1858)]
        public int GetCapacity()
        {
            LogNotImplemented();
            return -1;
        }

        [DispId(1859)]
        public int GetCount()
        {
            return InternalGetCount();
        }

        [DispId(1860)]
        public void Put(int argIndex, object argItem)
        {
            LogNotImplemented();
        }

        [DispId(1861)]
        public void SetCapacity(int argNewCapacity)
        {
            LogNotImplemented();
        }

        [DispId(1862)]
        public void SetCount(int argNewCount)
        {
            // nop
        }

        [DispId(1863)]
        public void Clear()
        {
            LogNotImplemented();
        }

        [DispId(1864)]
        public void Delete(int argIndex)
        {
            LogNotImplemented();
        }

        [DispId(1865)]
        public void Exchange(int argIndex1, int argIndex2)
        {
            LogNotImplemented();
        }

        [DispId(1866)]
        public object First()
        {
            LogNotImplemented();
            return null;
        }

        [DispId(1867)]
        public int IndexOf(object argItem)
        {
            LogNotImplemented();
            return -1;
        }

        [DispId(1868)]
        public int Add(object argItem)
        {
            LogNotImplemented();
            return -1;
        }

        [DispId(1869)]
        public void Insert(int argIndex, object argItem)
        {
            LogNotImplemented();
        }

        [DispId(1870)]
        public object Last()
        {
            LogNotImplemented();
            return null;
        }

        [DispId(1871)]
        public int Remove(object argItem)
        {
            LogNotImplemented();
            return -1;
        }

        [DispId(1872)]
        public void Lock()
        {
            LogNotImplemented();
        }

        [DispId(1873)]
        public void Unlock()
        {
            LogNotImplemented();
        }

        #endregion

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName)
                   || argServiceName == "InterfaceList";
        }
    }
}
