/*
 * Extension and static helpers that load, insert, update, upsert, delete and bulk-process
 * SCSessionElement records through an IOrm. Each typed call turns into one IOrm call on the item's
 * RecordData, and any SCSessionElementFieldIndex sequence is converted to ints by
 * CastFieldIndexToInt on the way. The overloads that take no field list pass null and forward to
 * the full overload, and every synchronous method has an async twin that calls the matching IOrm
 * task method. Find and FindAsync move the item's key to the requested id before selecting and put
 * the old key back when the select returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCSessionElementOrm
    {
        public static bool Find(this SCSessionElement item, IOrm orm, int sessionElementId, bool mustBeFound)
        {
            // Like the other overloads that take no field list, this forwards null as fieldIndexes
            // to the full overload.
            return Find(item, orm, sessionElementId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SCSessionElement item, IOrm orm, int sessionElementId, bool mustBeFound)
        {
            return FindAsync(item, orm, sessionElementId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record with the given id into item. The caller's key survives a miss: with key
        /// 5, Find(orm, 9, false) sets the key to 9 and selects, and if that returns false the key
        /// goes back to 5. On true the item keeps key 9.
        /// </summary>
        public static bool Find(
            this SCSessionElement item,
            IOrm orm,
            int sessionElementId, 
            bool mustBeFound, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            int savedSessionElementId;
            // The current key is read first because SetKey overwrites it and the false branch
            // needs it back.
            item.GetKey(out savedSessionElementId);
            item.SetKey(sessionElementId);
            // Select works from the key now held in RecordData, so SetKey must run before it. If
            // Select throws, the restore below is not reached and the item keeps the new key.
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            else {
                item.SetKey(savedSessionElementId);
                return false;
            }
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find. While SelectAsync is pending, the
        /// item already holds the requested key.
        /// </summary>
        public static async Task<bool> FindAsync(
            this SCSessionElement item,
            IOrm orm,
            int sessionElementId, 
            bool mustBeFound, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            int savedSessionElementId;
            item.GetKey(out savedSessionElementId);
            item.SetKey(sessionElementId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            else {
                item.SetKey(savedSessionElementId);
                return false;
            }
        }

        public static bool Select(this SCSessionElement item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCSessionElement item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// The item's RecordData is handed to the ORM along with the literal name
        /// "SCSessionElement". The bool result and whatever mustBeFound means both come from
        /// orm.Select unchanged.
        /// </summary>
        public static bool Select(
            this SCSessionElement item, 
            IOrm orm, 
            bool mustBeFound, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCSessionElement", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(
            this SCSessionElement item, 
            IOrm orm, 
            bool mustBeFound, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCSessionElement", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this SCSessionElement item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCSessionElement item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// The item's own RecordData object is what reaches orm.Insert. Nothing is returned, so any
        /// outcome has to be reported by the ORM itself.
        /// </summary>
        public static void AddNew(
            this SCSessionElement item,
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(
            this SCSessionElement item, 
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this SCSessionElement item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this SCSessionElement item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(
            this SCSessionElement item,
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            // The bool returned here is orm.Update's own result.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(
            this SCSessionElement item,
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SCSessionElement item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCSessionElement item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(
            this SCSessionElement item,
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            // Insert-or-update is left to the ORM in one call. No existence check happens here.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(
            this SCSessionElement item,
            IOrm orm, 
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Unlike the write methods, delete takes no field list. Only the RecordData and the
        /// mustSucceed flag reach the ORM.
        /// </summary>
        public static bool Delete(this SCSessionElement item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCSessionElement item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id without loading: a new SCSessionElement gets only its key set, and that
        /// otherwise freshly constructed record is passed to the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int sessionElementId, bool mustSucceed)
        {
            var item = new SCSessionElement();
            item.SetKey(sessionElementId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int sessionElementId, bool mustSucceed)
        {
            var item = new SCSessionElement();
            item.SetKey(sessionElementId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// SessionElementId is the single int key. Find uses this method together with GetKey to
        /// switch and restore it.
        /// </summary>
        public static void SetKey(this SCSessionElement item, int sessionElementId)
        {
            item.SessionElementId = sessionElementId;
        }

        public static void GetKey(this SCSessionElement item, out int sessionElementId)
        {
            sessionElementId = item.SessionElementId;
        }

        /// <summary>
        /// All filters are optional here. topLimitCount defaults to -1 and is passed to the ORM as
        /// is, and distinct is fixed to false.
        /// </summary>
        public static SCSessionElement[] FindAll(
            IOrm orm,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous FindAll, this overload declares no default values, so callers
        /// must supply all five arguments.
        /// </summary>
        public static Task<SCSessionElement[]> FindAllAsync(
            IOrm orm,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static SCSessionElement[] FindAll(
            IOrm orm,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // ReadAll returns raw records for the SCSessionElement metadata, and ConvertAll wraps
            // each one through SCSessionElement.Create. Both field-index lists go through the same
            // int conversion.
            return Utilities.ConvertAll(
                orm.ReadAll(
                    SCSessionElementMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                SCSessionElement.Create);
        }

        public static async Task<SCSessionElement[]> FindAllAsync(
            IOrm orm,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // The ORM read is awaited before ConvertAll runs, so wrapping happens only once all
            // records have come back.
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(
                    SCSessionElementMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                SCSessionElement.Create);
        }

        public static int InsertAll(IOrm orm, IList<SCSessionElement> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCSessionElement> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// ConvertAll first collects each item's RecordData into a new sequence, and the ORM
        /// processes that sequence in one call. The int result is whatever orm.InsertAll returns.
        /// </summary>
        public static int InsertAll(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SCSessionElement> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCSessionElement> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            // Same bulk shape as InsertAll, using the field list to limit the update.
            return orm.UpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCSessionElement> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCSessionElement> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            // Same bulk shape as InsertAll and UpdateAll, with the insert-or-update choice left to
            // the ORM.
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm, 
            IList<SCSessionElement> items,
            IEnumerable<SCSessionElementFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// The bulk delete takes no field list, matching the single-item Delete.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCSessionElement> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCSessionElement> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// The ORM only sees the enum's underlying int values, so those numbers are what identify
        /// the fields.
        /// </summary>
        private static int CastFieldIndexToInt(SCSessionElementFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as the ConvertAll selector, so the bulk methods pass each item's own RecordData
        /// rather than copies made here.
        /// </summary>
        private static RecordData GetRecordData(SCSessionElement item)
        {
            return item.RecordData;
        }
    }
}
