/*
 * Holds a mutable pair of two strings for DictionaryWideString. Its "EDMS_PairWideString" service
 * name is what the dictionary checks before treating an item as a pair, and a null key or value is
 * allowed but is never matched by the dictionary lookups.
 */
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class PairWideString : SupportService, IEDMS_PairWideString
    {
        private string key;
        private string value;

        public PairWideString(string argKey, string argValue)
        {
            key = argKey;
            value = argValue;
        }

        [DispId(3768)]
        public string GetKey()
        {
            return key;
        }

        [DispId(3769)]
        public string GetValue()
        {
            return value;
        }

        [DispId(3770)]
        public void SetKey(string argValue)
        {
            // Renaming a key in place changes what DictionaryWideString.TryGetValue finds, because
            // lookups read the key live.
            key = argValue;
        }

        [DispId(3771)]
        public void SetValue(string argValue)
        {
            value = argValue;
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "EDMS_PairWideString";
        }
    }

}
