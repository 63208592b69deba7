using System;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// Event data that is one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
