/*
 * Adds null-safe ways to raise events. Invoke wraps a single value in EventArgs<T> before raising.
 * TryInvoke reports whether any handler was subscribed.
 */
using System;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Extensions
{
    public static class EventExtensions
    {
        public static void Invoke<T>(this EventHandler<EventArgs<T>> handler, object sender, T value)
        {
            handler?.Invoke(sender, new EventArgs<T>(value));
        }

        /// <summary>
        /// Returns false without raising when there are no subscribers, and true after all handlers
        /// have run.
        /// </summary>
        public static bool TryInvoke<T>(this EventHandler<T> handler, object sender, T args)
            where T : EventArgs
        {
            if (handler == null)
            {
                return false;
            }

            handler(sender, args);
            return true;
        }
    }
}
