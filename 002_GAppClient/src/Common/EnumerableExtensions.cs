/*
 * Map runs an action on each element of a sequence in order, for side effects only, and builds no
 * result; an empty sequence does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace GAppClient.Common
{
    public static class EnumerableExtensions
    {
        #region Public Methods
        public static void Map<T>(this IEnumerable<T> list, Action<T> func)
        {
            foreach (T item in list)
            {
                func(item);
            }
        }

        #endregion Public Methods
    }
}
