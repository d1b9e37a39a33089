using DXP;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Utils
{
    /// <summary>
    /// Adapters that turn the SDK's index-based IInterfaceList into .NET collections.
    /// </summary>
    public static class IInterfaceListExtensions
    {
        /// <summary>
        /// Converts IInterfaceList to list of key-value pairs to generate more comfortable data structures.
        /// </summary>
        /// <typeparam name="T">Type of elements in list. Same to IInterfaceList.Get returned type.</typeparam>
        /// <param name="list">ForwardIterator of items.</param>
        /// <param name="keyProvider">Function that initializes keys in key-value pairs.</param>
        /// <returns>List of key-value pairs.</returns>
        public static IList<KeyValuePair<string, T>> ConvertIInterfaceListToList<T>(this IInterfaceList list, System.Func<T, string> keyProvider)
        {
            // The array is sized to the full count, and null elements leave default slots. If any
            // occurred, those slots are filtered out. For example, a count of 3 with a null middle
            // element returns 2 pairs. Duplicate keys are kept.
            var count = list.GetCount();
            var hasNullElements = false;
            var result = new KeyValuePair<string, T>[count];

            for (var i = 0; i < count; i++)
            {
                // A non-null element that is not a T makes this cast throw.
                var item = (T)list.Get(i);
                if (item is null)
                {
                    hasNullElements = true;
                    continue;
                }
                result[i] = new KeyValuePair<string, T>(keyProvider(item), item);
            }

            return hasNullElements
                ? result.Where(pair => pair.Value is not null).ToArray()
                : result;
        }

        /// <summary>
        /// Unlike the method above, OfType silently drops both nulls and elements of other types.
        /// Duplicate keys are grouped under one lookup key.
        /// </summary>
        public static ILookup<string, T> ConvertToLookup<T>(this IInterfaceList list, System.Func<T, string> keyProvider)
        {
            return Enumerable.Range(0, list.GetCount())
                .Select(list.Get)
                .OfType<T>()
                .ToLookup(keyProvider);
        }
    }
}
