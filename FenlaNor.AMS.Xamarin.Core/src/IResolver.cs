/*
 * Resolves instances by generic type or by Type object, either a single instance or all of them as
 * a sequence.
 */
using System;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        IEnumerable<T> ResolveAll<T>() where T : class;
        IEnumerable<object> ResolveAll(Type type);
    }
}
