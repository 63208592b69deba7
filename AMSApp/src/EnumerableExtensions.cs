/*
 * Adds a ForEach extension that calls an action on each element of any sequence, in enumeration
 * order.
 */
using System;
using System.Collections.Generic;

namespace AMSApp
{
    public static class EnumerableExtensions
    {
            public static void ForEach<T>(this IEnumerable<T> item, Action<T> a)
            {
                // A null sequence throws here, even if the action is never called.
                foreach (var i in item)
                {
                    a(i);
                }
            }
    }
}
