/*
 * Sequence helpers for collections, null handling and an indexed interface list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VaultExplorer.Common.Wpf.Extensions
{
    public static class LinqExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerate) =>
            new ObservableCollection<T>(enumerate);

        public static IEnumerable<T> SkipNull<T>(this IEnumerable<T> enumerate)
            where T : class => enumerate.Where(a => a is not null);

        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> enumerate) =>
            enumerate ?? Enumerable.Empty<T>();

        /// <summary>
        /// Performes action on each element of enumeration. Returns source enumeration.
        /// </summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> enumerate, Action<T> action)
        {
            // Runs eagerly and returns the source itself, so a lazy query that is enumerated again
            // later runs again.
            foreach (var item in enumerate)
            {
                action(item);
            }
            return enumerate;
        }
        /// <summary>
        /// Checks whether the enumeration is null or yields no items
        /// </summary>
        public static bool IsNullOrEmpty(this IEnumerable source)
        {
            if (source is not null)
            {
                // Stops at the first item, so only one element is pulled from the source.
                foreach (var _ in source)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// With the class constraint, != compares references, so every occurrence of that exact
        /// instance is dropped and equal but distinct objects stay; a null item leaves the source
        /// unfiltered.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
            where T : class
            => item is null ? source : source.Where(a => a != item);

        public static IEnumerable<T> AsEnumerable<T>(this DXP.IInterfaceList source)
        {
            if (source is null)
            {
                return Enumerable.Empty<T>();
            }
            // The count is read once, when this method is called, while each Get runs during
            // enumeration; elements that are not T are dropped.
            return Enumerable.Range(0, source.GetCount()).Select(source.Get).OfType<T>();
        }
    }
}
