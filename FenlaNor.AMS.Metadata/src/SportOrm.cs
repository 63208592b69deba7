/*
 * Provides create, read, update and delete operations for Sport records as extension methods and
 * static helpers, each of which forwards to an IOrm in sync and async form. Every call hands the
 * orm the Sport's RecordData, and any SportFieldIndex lists are converted to plain int indexes
 * through CastFieldIndexToInt. Short overloads pass null for the field list, and the full
 * overloads pass that null on to NullableConvertAll. Find temporarily rewrites the item's key, so
 * the item itself is shared state across the call. Batch methods map whole Sport lists to
 * RecordData lists before calling the orm, and FindAll maps the returned RecordData back into new
 * Sport objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor.Metadata;

using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace FenlaNor.AMS.Metadata
{
    public static class SportOrm
    {
        #region Single Item Operations.

        /// <summary>
        /// Passes null as the field list, so the choice of fields is left to how NullableConvertAll
        /// and the orm treat null.
        /// </summary>
        public static bool Find(this Sport item, IOrm orm, int sportId, bool mustBeFound)
        {
            return Find(item, orm, sportId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this Sport item, IOrm orm, int sportId, bool mustBeFound)
        {
            return FindAsync(item, orm, sportId, mustBeFound, null);
        }

        /// <summary>
        /// Looks up one Sport by primary key into an existing item: the item's key is overwritten
        /// with sportId, Select fills it from the orm, and on a false result the previous key is
        /// put back. For example, an item holding SportId 7 that calls Find with 12 ends with
        /// SportId 7 again if nothing is found, or with 12 plus the loaded fields if found.
        /// </summary>
        public static bool Find(this Sport item, IOrm orm, int sportId, bool mustBeFound, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            //Save the key fields that we need later if the first find attempt fails.
            int __savedSportId;

            // The current key must be read before SetKey overwrites it, or the restore on failure
            // would have nothing to restore.
            item.GetKey(out __savedSportId);
            item.SetKey(sportId);

            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Restoring happens only on a false return; if Select throws instead, this line is
            // never reached and the item keeps the searched key.
            item.SetKey(__savedSportId);
            return false;
        }

        /// <summary>
        /// Finds an instance of this record type in the associated Orm and stores the data in the given item object.
        /// </summary>
        /// <param name="item">The item to populate with values.</param>
        /// <param name="orm">The Orm to use to search.</param>
        /// <param name="sportId">The primary key field search value.</param>
        /// <param name="mustBeFound">A value indicating whether this method returns false (when false) or throws and exception (when true) if the record isn't found.</param>
        /// <param name="fieldIndexes">An enumerable of FieldIndex indicating which fields should be selected in the item. WARNING: the item will be incomplete if all fields are not selected!</param>
        /// <returns>True if the record was found; otherwise false.</returns>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this Sport item, IOrm orm, int sportId, bool mustBeFound, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            //Save the key fields that we need later if the first find attempt fails.
            int __savedSportId;

            // Same save, set and restore order as the sync Find, so the item's key is changed
            // while the await is pending.
            item.GetKey(out __savedSportId);
            item.SetKey(sportId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Runs only when SelectAsync completes with false; a faulted task skips the restore
            // just as an exception does in Find.
            item.SetKey(__savedSportId);
            return false;
        }

        public static bool Select(this Sport item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this Sport item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this Sport item, IOrm orm, bool mustBeFound, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // Select reads by whatever key the item already holds, which is why Find sets the key
            // first; the literal "Sport" and the converted field indexes go to the orm unchanged.
            return orm.Select(item.RecordData, mustBeFound, "Sport", fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this Sport item, IOrm orm, bool mustBeFound, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Sport", fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static void AddNew(this Sport item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this Sport item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        public static void AddNew(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // Insert returns nothing here, so any key the orm assigns can only show up through the
            // item's RecordData, not through a return value.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }
        
        public static bool Update(this Sport item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Sport item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // The bool comes straight from the orm's Update; this method adds no check of its own.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Sport item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Sport item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // Chooses nothing itself; whether a row is inserted or updated, and what the bool
            // means, is decided inside the orm.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Sport item, IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool Delete(this Sport item, IOrm orm, bool mustSucceed)
        {
            // No field list is taken, so deletion works from the RecordData as a whole.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this Sport item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        
        public static bool Delete(IOrm orm, int sportId, bool mustSucceed)
        {
            // A new Sport is built solely to carry the key; its other fields keep the values a
            // fresh Sport starts with.
            var item = new Sport();
            item.SetKey(sportId);

            // Routes through the instance Delete, so both delete paths reach the orm the same way.
            return item.Delete(orm, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int sportId, bool mustSucceed)
        {
            var item = new Sport();
            item.SetKey(sportId);
            
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sport has a single key field, so setting the key is just setting SportId; Find and the
        /// static Delete depend on this.
        /// </summary>
        public static void SetKey(this Sport item, int sportId)
        {
            item.SportId = sportId;
        }

        /// <summary>
        /// Uses an out parameter to mirror SetKey's argument list; Find uses it to save the key
        /// before overwriting it.
        /// </summary>
        public static void GetKey(this Sport item, out int sportId)
        {
            sportId = item.SportId;
        }

        #endregion

        #region IEnumerable Operations.
        
        /// <summary>
        /// All filters are optional, and topLimitCount defaults to -1, which is passed on to
        /// ReadAll unchanged; distinct is always false through this overload.
        /// </summary>
        public static Sport[] FindAll(IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SportFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync overload, this one has no default values, so callers must supply every
        /// argument, including nulls.
        /// </summary>
        public static System.Threading.Tasks.Task<Sport[]> FindAllAsync(IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SportFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds a collection of Sport instances in the associated Orm.
        /// </summary>
        /// <param name="orm">The Orm to search.</param>
        /// <param name="fieldIndexes">An enumerable of indexes into the Sport collection for the fields to search.</param>
        /// <param name="sqlCondition">An SQL 'where' clause on the search query</param>
        /// <param name="orderByFieldIndexes">An enumerable of indexes into the Sport collection for the fields to order by.</param>
        /// <param name="topLimitCount">A value indicating the max number of rows to return.</param>
        /// <param name="distinct">Whether to return indentical match results only once.</param>
        /// <returns>An enumerator of the items that could be read from the given orm.</returns>
        public static Sport[] FindAll(IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SportFieldIndex> orderByFieldIndexes, int topLimitCount, System.Boolean distinct)
        {
            // Both field lists are converted to int indexes, ReadAll runs against
            // SportMetadata.Invariant, and each returned RecordData is wrapped by Sport.Create
            // into a new Sport in the result array.
            return orm.ReadAll(SportMetadata.Invariant, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll<RecordData, Sport>(Sport.Create);
        }

        public static async System.Threading.Tasks.Task<Sport[]> FindAllAsync(IOrm orm, IEnumerable<SportFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SportFieldIndex> orderByFieldIndexes, int topLimitCount, System.Boolean distinct)
        {
            // The await is wrapped in parentheses so ConvertAll runs on the completed result
            // rather than on the Task.
            return (await orm.ReadAllAsync(SportMetadata.Invariant, fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll<RecordData, Sport>(Sport.Create);
        }

        public static int InsertAll(IOrm orm, IList<Sport> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<Sport> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // Each Sport is reduced to its RecordData through GetRecordData, and the count
            // returned is whatever the orm's InsertAll reports.
            return orm.InsertAll(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<Sport> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<Sport> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            // Uses the same mapping as InsertAll; the returned int comes from the orm without
            // further checks.
            return orm.UpdateAll(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Sport> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Sport> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Sport> items, IEnumerable<SportFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll<Sport, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SportFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<Sport> items)
        {
            // Takes no field list, matching the single-item Delete.
            return orm.DeleteAll(items.ConvertAll<Sport, RecordData>(GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<Sport> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll<Sport, RecordData>(GetRecordData));
        }

        #endregion

        #region Helpers.

        /// <summary>
        /// Converts the enum to its underlying int so that typed SportFieldIndex lists can be
        /// passed to the untyped orm API.
        /// </summary>
        static int CastFieldIndexToInt(SportFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Exists as a named method so it can be passed as the converter to ConvertAll in the batch
        /// methods.
        /// </summary>
        static RecordData GetRecordData(Sport item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
