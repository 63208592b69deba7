using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The app-wide access to the services registered at start-up. SetResolver is called once per
    /// process; IsSet tells whether that has happened.
    /// </summary>
    public static class Resolver
    {
        private static IResolver _resolver;

        public static bool IsSet
        {
            get { return _resolver != null; }
        }

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// Null when nothing is registered for T.
        /// </summary>
        public static T Resolve<T>() where T : class
        {
            if (_resolver == null)
            {
                throw new InvalidOperationException("Resolver.SetResolver has not been called.");
            }
            return _resolver.Resolve<T>();
        }
    }
}
