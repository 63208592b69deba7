using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    public static class IListExtensions
    {
        /// <summary>
        /// Updates the items.
        /// </summary>
        /// <param name="newItems">Items.</param>
        /// <param name="existingItems">Other items.</param>
        public static void UpdateItems<T, K>(this IList<T> newItems, IList<T> existingItems, Func<T, K> getKey)
        {
            UpdateItems(newItems, existingItems, getKey, null);
        }

        /// <summary>
        /// Updates the items.
        /// </summary>
        /// <param name="newItems">Items.</param>
        /// <param name="existingItems">Other items.</param>
        public static void UpdateItems<T, K>(this IList<T> newItems, IList<T> existingItems, Func<T, K> getKey, Action<T, T> updateItem)
        {
            // A transaction batches the change notifications so bound views refresh once, at the
            // commit.
            if (existingItems is RangeObservableCollection<T> a)
                a.BeginTransaction();
            UpdateItemsInternal(newItems, existingItems, getKey, updateItem, null);
            if (existingItems is RangeObservableCollection<T> b)
                b.CommitTransaction();
        }

        /// <summary>
        /// Updates the items triggers reset.
        /// Used when an observable collection has been cleared and new values added back in.
        /// Updates all items when a reset is triggered by using CommitTransactionDirty
        /// which calls Refresh.
        /// </summary>
        /// <param name="newItems">New items.</param>
        /// <param name="existingItems">Existing items.</param>
        /// <param name="getKey">Get key.</param>
        /// <param name="updateItem">Update item.</param>
        /// <param name="onRemove">On remove.</param>
        public static void UpdateItemsTriggerReset<T, K>(this IList<T> newItems, IList<T> existingItems, Func<T, K> getKey, Action<T, T> updateItem, Action<T> onRemove)
        {
            if (existingItems is RangeObservableCollection<T> a)
                a.BeginTransaction();
            UpdateItemsInternal(newItems, existingItems, getKey, updateItem, onRemove);
            // A dirty commit refreshes every item, for collections that were cleared and filled
            // again.
            if (existingItems is RangeObservableCollection<T> b)
                b.CommitTransactionDirty();
        }

        /// <summary>
        /// Updates the items.
        /// </summary>
        /// <param name="newItems">Items.</param>
        /// <param name="existingItems">Other items.</param>
        public static void UpdateItems<T, K>(this IList<T> newItems, IList<T> existingItems, Func<T, K> getKey, Action<T, T> updateItem, Action<T> onRemove)
        {
            if (existingItems is RangeObservableCollection<T> a)
                a.BeginTransaction();
            UpdateItemsInternal(newItems, existingItems, getKey, updateItem, onRemove);
            if (existingItems is RangeObservableCollection<T> b)
                b.CommitTransaction();
        }

        /// <summary>
        /// Updates the items internal.
        /// </summary>
        /// <param name="newItems">New items.</param>
        /// <param name="existingItems">Existing items.</param>
        /// <param name="getKey">Get key.</param>
        /// <param name="updateItem">Update item.</param>
        /// <param name="onRemove">On remove.</param>
        /// <typeparam name="T">The item type.</typeparam>
        /// <typeparam name="K">The key type.</typeparam>
        public static void UpdateItemsInternal<T, K>(this IList<T> newItems, IList<T> existingItems, Func<T, K> getKey, Action<T, T> updateItem, Action<T> onRemove)
        {
            // Keys must be unique in both lists; a duplicate key makes ToDictionary throw
            // ArgumentException.
            var existingGrid = existingItems.ToDictionary(x => getKey(x));
            var newItemsDict = newItems.ToDictionary(x => getKey(x));
            // Update items
            for (int i = 0; i < newItems.Count; i++)
            {
                var newItem = newItems[i];
                // New keys are inserted at their index in the new list, or appended when the index
                // is past the end.
                if (!existingGrid.TryGetValue(getKey(newItem), out var ism))
                {
                    if (i < existingItems.Count)
                    {
                        existingItems.Insert(i, newItem);
                    }
                    else
                    {
                        existingItems.Add(newItem);
                    }
                }
            }
            // Runs backwards so that removing an item does not shift the indexes still to be
            // visited.
            for (int i = existingItems.Count - 1; i >= 0; i--)
            {
                var oldItem = existingItems[i];
                if (!newItemsDict.ContainsKey(getKey(oldItem)))
                {
                    onRemove?.Invoke(oldItem);
                    existingItems.Remove(oldItem);
                }
            }

            // A snapshot, because the loop below moves items within existingItems.
            var unmatchedExisting = existingItems.ToList();

            // Maps each new item to its position, found by the item's own equality, not by key.
            var existingItemsLookup = newItems.Select((x, i) => new { Item = x, Index = i }).ToDictionary(x => x.Item, x => x.Index);

            // This covers the situation of re-ordering the group
            foreach (var existingItem in unmatchedExisting)
            {
                T toCompare;
                var itemKey = getKey(existingItem);
                // Every item whose key is in the new list is moved to its new index; new values
                // are only taken over when the matching new item is not equal.
                if (newItemsDict.TryGetValue(itemKey, out toCompare))
                {
                    if (updateItem != null)
                    {
                        // With updateItem, the existing instance keeps its identity, takes the new
                        // values and moves to the new index.
                        if (!existingItem.Equals(toCompare))
                            updateItem(existingItem, toCompare);
                        var oldPos = existingItems.IndexOf(existingItem);
                        var newPos = existingItemsLookup.TryGetValue(toCompare, out var i) ? i : -1;
                        if (oldPos != newPos)
                        {
                            if (oldPos >= 0)
                                existingItems.RemoveAt(oldPos);
                            if (newPos >= 0)
                            {
                                if (newPos < existingItems.Count)
                                {
                                    existingItems.Insert(newPos, existingItem);
                                }
                                else
                                {
                                    existingItems.Add(existingItem);
                                }
                            }
                        }
                    }
                    else
                    {
                        var oldPos = existingItems.IndexOf(existingItem);
                        var newPos = existingItemsLookup.TryGetValue(toCompare, out var i) ? i : -1;
                        if (oldPos != newPos)
                        {
                            if (oldPos >= 0)
                                existingItems.RemoveAt(oldPos);
                            if (newPos >= 0)
                            {
                                if (newPos < existingItems.Count)
                                {
                                    // Without updateItem, the new instance takes the place of the
                                    // existing one at the new index.
                                    existingItems.Insert(newPos, toCompare);
                                }
                                else
                                {
                                    existingItems.Add(toCompare);
                                }
                            }
                        }
                        else if (oldPos >= 0 && !existingItem.Equals(toCompare))
                        {
                            existingItems[oldPos] = toCompare;
                        }
                    }
                }
            }
        }
    }
}
