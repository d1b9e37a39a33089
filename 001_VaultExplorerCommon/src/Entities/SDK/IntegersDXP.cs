/*
 * Keeps a growable list of integers for automation clients, allowing duplicates and preserving
 * insertion order.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class IntegersDXP : SupportService, IIntegers
    {
        private List<int> data = new List<int>();

        [DispId(3816)]
        public int Add(int argItem)
        {
            data.Add(argItem);
            // Returns the position of the new item; for example, the third Add on an empty list
            // returns 2.
            return data.Count - 1;
        }

        [DispId(3819)]
        public void Clear()
        {
            data.Clear();
        }

        [DispId(3817)]
        public bool Contains(int argItem)
        {
            return data.Contains(argItem);
        }

        [DispId(3814)]
        public int GetCount()
        {
            return data.Count;
        }

        [DispId(3815)]
        public int GetItem(int argIndex)
        {
            // An index outside 0 to GetCount()-1 throws from the List indexer.
            return data[argIndex];
        }

        [DispId(3818)]
        public int Remove(int argItem)
        {
            // With duplicates, only the first occurrence is found and removed. The return value is
            // its former index, or -1 when the value is absent and the list is left unchanged.
            int num = data.IndexOf(argItem);
            if (num >= 0)
            {
                data.Remove(argItem);
            }

            return num;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "Integers";
        }
    }
}
