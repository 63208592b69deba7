/*
 * Wraps ObservableCollection so that many edits can raise one change event instead of one per
 * item. While the suppression flag is set, OnCollectionChanged swallows each event and sets a
 * dirty flag instead. BeginTransaction starts a batch, and the commit methods end it, raising a
 * single Reset depending on the dirty flag and the chosen overload. RemoveAll and InsertRange use
 * the same flag internally to turn a bulk edit into one Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace AMSApp.Helpers
{
    public class RangeObservableCollection<T> : ObservableCollection<T>, ISupportObservableCollectionTransactions
    {
        /// <summary>
        /// While true, change events are not raised; the fact that one occurred is kept in _dirty.
        /// </summary>
        private bool _suppressNotification = false;
        private bool _dirty = false;

        public RangeObservableCollection() : base()
        {
        }

        public void BeginTransaction()
        {
            // Clearing _dirty here means the commit reports only changes made after this call.
            _dirty = false;
            _suppressNotification = true;
        }
        
        /// <summary>
        /// Raises a Reset only if an event was swallowed since BeginTransaction; if nothing
        /// changed, listeners hear nothing.
        /// </summary>
        public void CommitTransaction()
        {
            _suppressNotification = false;
            if (_dirty)
            {
                _dirty = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Raises a Reset whether or not anything changed during the batch.
        /// </summary>
        public void CommitTransactionDirty()
        {
            _suppressNotification = false;
            _dirty = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// With notify false, no event is raised and _dirty stays set until the next
        /// BeginTransaction clears it.
        /// </summary>
        public void CommitTransaction(bool notify)
        {
            _suppressNotification = false;
            if (notify && _dirty)
            {
                _dirty = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Initializes a new instance of the RangeObservableCollection class that contains 
        /// elements copied from the specified collection and has sufficient capacity 
        /// to accommodate the number of elements copied.
        /// </summary>
        /// <param name="value">
        /// The collection whose elements are copied to the new list.
        /// </param>
        public RangeObservableCollection(IEnumerable<T> value)
            : base(value)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressNotification)
            {
                _dirty = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        public void RemoveAll(Predicate<T> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            _suppressNotification = true;
            // Matches are gathered before any removal, so the predicate sees the list unchanged.
            HashSet<T> itemsToRemove = new HashSet<T>(Items.Where(x => predicate(x)).ToList());
            // Walking from the end keeps the indices still to be visited valid after each
            // RemoveAt.
            for (int i = Count - 1; i >= 0; --i)
            {
                T item = this[i];
                if (itemsToRemove.Contains(item))
                {
                    RemoveAt(i);
                }
            }
            _suppressNotification = false;
            // This one Reset replaces the per-item Remove events and is raised even when nothing
            // matched.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void InsertRange(int index, IEnumerable<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            _suppressNotification = true;
            foreach (T item in list)
            {
                // Post-increment keeps source order, e.g. inserting [x, y] at 2 puts x at 2 and y
                // at 3.
                Insert(index++, item);
            }
            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
