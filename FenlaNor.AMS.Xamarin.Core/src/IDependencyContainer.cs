using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Collects the app's services at start-up. Each Register returns the container, so calls
    /// chain; GetResolver gives the IResolver that Resolver.SetResolver takes.
    /// </summary>
    public interface IDependencyContainer
    {
        /// <summary>
        /// The same instance is given on every resolve.
        /// </summary>
        IDependencyContainer Register<T>(T instance) where T : class;

        /// <summary>
        /// The factory runs on every resolve, so it reads the state of that moment.
        /// </summary>
        IDependencyContainer Register<T>(Func<IResolver, T> factory) where T : class;

        IResolver GetResolver();
    }
}
