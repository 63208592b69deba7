using System;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Event arguments that carry one value of type T.
    /// </summary>
    public class TypedEventArgs<T> : EventArgs
    {
        public TypedEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }
}
