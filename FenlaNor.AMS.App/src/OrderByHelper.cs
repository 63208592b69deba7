using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Sorts items read from the local cache by record fields, the way an ORDER BY over the given
    /// field indexes would: the first index is the primary key, each later one breaks ties. The
    /// sort is stable, so items equal on every field keep their order.
    /// </summary>
    public static class OrderByHelper
    {
        /// <summary>
        /// No field indexes (null or empty) leaves the items in the order given.
        /// </summary>
        public static IEnumerable<T> OrderBy<T, TFieldIndex>(this IEnumerable<T> items, Func<T, RecordData> getRecordData,
            IEnumerable<TFieldIndex> orderByFieldIndexes, Func<TFieldIndex, int> toFieldIndex)
        {
            if (orderByFieldIndexes == null)
                return items;
            IOrderedEnumerable<T> ordered = null;
            foreach (TFieldIndex orderByFieldIndex in orderByFieldIndexes)
            {
                int fieldIndex = toFieldIndex(orderByFieldIndex);
                Func<T, object> key = item => getRecordData(item).GetValue(fieldIndex);
                ordered = ordered == null
                    ? items.OrderBy(key, Comparer<object>.Default)
                    : ordered.ThenBy(key, Comparer<object>.Default);
            }
            return ordered ?? items;
        }
    }
}
