using System;
using System.Collections.Generic;

namespace BrateTo.OkeyControl.Panels
{
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// The sequence never ends, so callers must bound it, for example with Zip. Iterate(1, x
        /// =&gt; x * 2) yields 1, 2, 4, 8 and so on.
        /// </summary>
        public static IEnumerable<T> Iterate<T>(T value, Func<T, T> next)
        {
            while (true)
            {
                yield return value;
                value = next(value);
            }
        }

        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> that, T value)
        {
            // Because this is an iterator, the null check runs on the first MoveNext rather than
            // at the call.
            if (that == null)
            {
                throw new ArgumentNullException("that");
            }

            yield return value;

            foreach (T item in that)
            {
                yield return item;
            }
        }

        public static IEnumerable<R> Zip<T0, T1, R>(IEnumerable<T0> enumerable0, IEnumerable<T1> enumerable1, Func<T0, T1, R> func)
        {
            IEnumerator<T0> enumerator0 = enumerable0.GetEnumerator();
            IEnumerator<T1> enumerator1 = enumerable1.GetEnumerator();

            // Enumeration stops at the shorter input, so Zip of [1, 2, 3] and ["a", "b"] yields
            // two results.
            while (enumerator0.MoveNext() && enumerator1.MoveNext())
            {
                yield return func(enumerator0.Current, enumerator1.Current);
            }
        }
    }
}
