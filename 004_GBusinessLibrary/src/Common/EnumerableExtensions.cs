/*
 * Extension helpers over sequences: an eager per-item action, a lazy projection, and removal of
 * the first item that matches a predicate from a collection.
 */
using System.Collections.Generic;
using System;

namespace GBusinessLibrary.Common
{
    public static class EnumerableExtensions
    {
        public static void Map<T>(this IEnumerable<T> source, Action<T> func)
        {
            foreach (var item in source)
            {
                func(item);
            }
        }

        /// <summary>
        /// Deferred: convert runs only as the result is enumerated, and again on each enumeration.
        /// </summary>
        public static IEnumerable<T2> Convert<T1, T2>(this IEnumerable<T1> source, Func<T1, T2> convert)
        {
            foreach (var item in source)
            {
                yield return convert(item);
            }
        }

        public static void RemoveFirst<T>(this ICollection<T> source, Func<T, bool> predicate)
        {
            T select = default(T);
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    select = item;
                    // Stopping at the first match means at most one item is removed, and the
                    // removal waits until after the loop because changing a collection during its
                    // foreach enumeration throws.
                    break;
                }
            }

            source.Remove(select);
        }
    }
}
