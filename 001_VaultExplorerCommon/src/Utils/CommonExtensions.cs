using System;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Utils
{
    public static class CommonExtensions
    {
        /// <summary>
        /// Splits a sequence lazily into consecutive chunks. For example, 5 items with a size of 2
        /// give [1,2], [3,4], [5]. All chunks read from one shared enumerator, so each chunk must
        /// be fully enumerated, in order, before the next one is requested. A null source yields no
        /// chunks.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Chunk<T>(this IEnumerable<T> items, int chunkSize)
        {
            if (chunkSize < 1)
            {
                throw new ArgumentException("Chunks should not be smaller than 1 element");
            }

            if (items != null)
            {
                if (!items.Any())
                {
                    yield break;
                }

                // The status object is shared with each chunk so the outer loop stops once a chunk
                // reaches the end of the source.
                var status = new Status { EndOfSequence = false };

                //
                // Expose only non empty parameters and
                // interrupt if we reached the last item
                //
                using (var enumerator = items.GetEnumerator())
                {
                    while (!status.EndOfSequence && enumerator.MoveNext())
                    {
                        yield return TakeOnEnumerator(enumerator, chunkSize, status);
                    }
                }
            }
        }

        private static IEnumerable<T> TakeOnEnumerator<T>(IEnumerator<T> enumerator, int count, Status status)
        {
            if (count <= 0)
            {
                yield break;
            }

            while (true)
            {
                // The outer loop's MoveNext has already positioned the enumerator on this chunk's
                // first item.
                yield return enumerator.Current;

                if (--count <= 0)
                {
                    break;
                }

                if (!enumerator.MoveNext())
                {
                    if (status.EndOfSequence = true)
                    {
                        break;
                    }
                }
            }
        }

        private class Status
        {
            public bool EndOfSequence { get; set; }
        }

        /// <summary>
        /// Returns existing value if the key is in the dictionary, otherwise creates a new value,
        /// adds it to the dictionary and returns it.
        /// </summary>
        /// <typeparam name="TKey">Type of dictionary key.</typeparam>
        /// <typeparam name="TValue">Type of dictionary value.</typeparam>
        /// <param name="source">The dictionary source.</param>
        /// <param name="key">Key to retrieve or create a value.</param>
        /// <param name="valueFactory">Value factory that creates the value based on key.</param>
        /// <returns>Returns existing value or creates a new value.</returns>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, Func<TKey, TValue> valueFactory)
        {
            // The factory runs only when the key is missing, and its result is stored. This method
            // is not thread-safe.
            if (!source.TryGetValue(key, out TValue value))
            {
                value = valueFactory(key);
                source.Add(key, value);
            }
            return value;
        }
    }
}
