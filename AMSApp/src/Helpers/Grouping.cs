/*
 * Pairs a key with an observable list of items so it can serve as an IGrouping; items are given at
 * construction or added later.
 */
using System.Collections.Generic;
using System.Linq;

namespace AMSApp.Helpers
{
    public class Grouping<K, T> : RangeObservableCollection<T>, IGrouping<K, T>
    {

        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                Items.Add(item);
        }

        public Grouping(K key)
        {
            Key = key;
        }
    }

}
