/*
 * Keeps service factories by exact type, so one object is both the start-up registry and the
 * resolver handed to Resolver.SetResolver. An instance registration is wrapped in a factory that
 * returns that same object. Every resolve runs the factory with this container, so factories can
 * resolve their own dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Registrations are kept per service type in the order made. Resolve gives the first one
    /// registered for the type, or null when there is none; ResolveAll gives every one.
    /// </summary>
    public class SimpleContainer : IDependencyContainer, IResolver
    {
        /// <summary>
        /// Keyed by the type given at registration, so resolving an interface finds nothing
        /// registered only under its concrete class.
        /// </summary>
        private readonly Dictionary<Type, List<Func<IResolver, object>>> _services = new Dictionary<Type, List<Func<IResolver, object>>>();

        public IDependencyContainer Register<T>(T instance) where T : class
        {
            return Register<T>(t => instance);
        }

        public IDependencyContainer Register<T>(Func<IResolver, T> factory) where T : class
        {
            List<Func<IResolver, object>> list;
            if (!_services.TryGetValue(typeof(T), out list))
            {
                list = new List<Func<IResolver, object>>();
                _services.Add(typeof(T), list);
            }
            list.Add(t => factory(t));
            return this;
        }

        public IResolver GetResolver()
        {
            return this;
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            List<Func<IResolver, object>> list;
            // A later registration for the same type never displaces the first one here.
            return _services.TryGetValue(type, out list) ? list[0](this) : null;
        }

        public IEnumerable<T> ResolveAll<T>() where T : class
        {
            return ResolveAll(typeof(T)).Cast<T>();
        }

        public IEnumerable<object> ResolveAll(Type type)
        {
            List<Func<IResolver, object>> list;
            // ToList runs every factory once per call, at call time rather than during
            // enumeration.
            return _services.TryGetValue(type, out list) ? list.Select(x => x(this)).ToList() : new List<object>();
        }
    }
}
