/*
 * Keeps an ordered list of strings, duplicates allowed, behind a dispatch interface whose methods
 * have fixed DispIds, so callers reach them by those ids. Add returns the new item's index and
 * Remove returns where the item was.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ADWideStrings : DXP.SupportService, DXP.IWideStrings
    {
        [DispId(3702)]
        public int GetCount()
        {
            return data.Count;
        }

        [DispId(3703)]
        public string GetItem(int argIndex)
        {
            return data[argIndex];
        }

        [DispId(3704)]
        public int Add(string argItem)
        {
            data.Add(argItem);
            return data.Count - 1;
        }

        [DispId(3705)]
        public bool Contains(string argItem)
        {
            return data.Contains(argItem);
        }

        [DispId(3706)]
        public int Remove(string argItem)
        {
            // Remove returns the index of the first match, or -1 when the item is absent.
            // List.Remove also deletes only the first occurrence, so for ["a","b","a"] removing
            // "a" returns 0 and leaves ["b","a"].
            int idx = data.IndexOf(argItem);
            if (idx >= 0)
            {
                data.Remove(argItem);
            }
            return idx;
        }

        [DispId(3707)]
        public void Clear()
        {
            data.Clear();
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName) ||
                argServiceName == "WideStrings";
        }

        private IList<string> data = new List<string>();
    }
}
