/*
 * Provides a string-to-string dictionary for DXP built on an interface list of pair objects. Only
 * entries that answer SupportsService("EDMS_PairWideString") count as pairs. Lookups scan the list
 * linearly in either direction, by key or by value, and the first match wins. New pairs are
 * appended without checking for duplicates.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DictionaryWideString : InterfaceList, IEDMS_DictionaryWideString
    {
        #region IEDMS_DictionaryWideString

        [DispId(3772)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetPair(int argi)
        {
            // Any list item that is not a SupportService advertising the pair service gives null,
            // so TryGetValue and TryGetKey skip it rather than fail.
            var lIntfObj = Get(argi);

            if (lIntfObj is SupportService lService && lService.SupportsService("EDMS_PairWideString"))
                return lIntfObj;
            return null;
        }


        [DispId(3773)]
        public bool TryGetValue(string argKey, out string argValue)
        {
            // The scan is linear with ordinal string comparison. A pair whose key is null never
            // matches, so a null argKey never finds anything. When two pairs share a key, the one
            // with the lower index wins.
            for (int i = 0; i < GetCount(); i++)
            {
                var lPair = Internal_GetPair(i) as IEDMS_PairWideString;
                if (lPair != null)
                {
                    var foundKey = lPair.GetKey();
                    if (foundKey != null && foundKey.Equals(argKey))
                    {
                        argValue = lPair.GetValue();
                        return true;
                    }
                }
            }
            argValue = null;
            return false;
        }

        [DispId(3774)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_NewPair(string argKey, string argValue, out int argIndex)
        {
            // Appends even if argKey already exists. A later pair with the same key is then hidden
            // from TryGetValue by the earlier one. argIndex receives the position that Add
            // reports.
            var pair = new PairWideString(argKey, argValue);
            argIndex = this.Add(pair);
            return pair;
        }

        #endregion

        #region EDMS_DictionaryWideString_lite

        [DispId(3847)]
        public bool TryGetKey(string argValue, out string argKey)
        {
            // This is the reverse lookup of TryGetValue with the same rules: first match by
            // ordinal equality of the value, null values skipped. It returns the key of that pair.
            for (int i = 0; i < GetCount(); i++)
            {
                var lPair = Internal_GetPair(i) as IEDMS_PairWideString;
                if (lPair != null)
                {
                    var foundValue = lPair.GetValue();
                    if (foundValue != null && foundValue.Equals(argValue))
                    {
                        argKey = lPair.GetKey();
                        return true;
                    }
                }
            }
            argKey = null;
            return false;
        }

        #endregion

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "EDMS_DictionaryWideString";
        }
    }
}
