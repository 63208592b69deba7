/*
 * Adds bulk-add and in-place sort helpers for ObservableCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AMSApp.Helpers
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<TSource>(this ObservableCollection<TSource> source, IEnumerable<TSource> items)
        {
            // Each item raises its own Add notification.
            foreach (var i in items)
            {
                source.Add(i);
            }
        }

        public static void Sort<TSource, TKey>(ObservableCollection<TSource> collection, Func<TSource, TKey> keySelector)
        {
            // OrderBy is stable; each item is then moved to its sorted index, so bound views see
            // moves rather than a reset.
            List<TSource> sortedList = collection.OrderBy(keySelector).ToList();
            for (int i = 0; i < sortedList.Count(); i++)
                collection.Move(collection.IndexOf(sortedList[i]), i);
        }
    }
}
