/*
 * Extension lookup for read-only dictionaries that returns a caller-supplied default, or
 * default(TValue), when the key is absent.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Utils
{
    public static class DictionaryHelper
    {
        public static TValue TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> map, TKey key, TValue defaultValue = default(TValue))
        {
            if (map.ContainsKey(key))
            {
                return map[key];
            }

            return defaultValue;
        }
    }
}
