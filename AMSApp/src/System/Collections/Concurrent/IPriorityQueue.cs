/*
 * Enumerable priority queue whose priorities must be comparable with one another, and TPriority is
 * contravariant. It supports membership checks, peeking, dequeuing and reprioritising items, and
 * whether low or high priority comes out first is up to the implementation.
 */
using System.Collections.Generic;

namespace System.Collections.Concurrent
{
    public interface IPriorityQueue<TElement, in TPriority> : IEnumerable<TElement>
        where TPriority : IComparable<TPriority>
    {
        int Capacity { get; }
        int Count { get; }

        bool Contains(TElement item);
        void Enqueue(TElement item, TPriority priority);
        TElement Dequeue();
        TElement Peek();
        void Clear();
        void UpdatePriority(TElement item, TPriority priority);
    }
}
