/*
 * Extension and static helpers that hand a SCEntitySessionFieldHistory's RecordData to an IOrm to
 * select, insert, update, upsert and delete it, each with a sync and an async form. Overloads
 * without a field-index list forward null. Every field-index enum sequence goes through
 * NullableConvertAll with CastFieldIndexToInt, so the orm receives plain ints. The record key is
 * three ints written by SetKey. Find sets that key, selects, and puts the previous key back on a
 * miss. The batch methods map items to RecordData through GetRecordData, and FindAll wraps each
 * row read back with SCEntitySessionFieldHistory.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;
namespace FenlaNor.AMS.Metadata
{
    public static class SCEntitySessionFieldHistoryOrm
    {
        /// <summary>
        /// Forwards a null field-index list, so which columns are loaded is left to the orm's
        /// handling of null.
        /// </summary>
        public static bool Find(this SCEntitySessionFieldHistory item, IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustBeFound)
        {
            return item.Find(orm, scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SCEntitySessionFieldHistory item, IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustBeFound)
        {
            return item.FindAsync(orm, scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId, mustBeFound, null);
        }

        /// <summary>
        /// Points the item at the requested three-part key and loads it. On a hit the item keeps
        /// the new key and whatever Select loaded. On a miss only the three key values are put
        /// back. For example, an item holding (5, 7, 9) that finds nothing for (1, 2, 3) ends with
        /// key (5, 7, 9) again. If Select throws, the restore line is never reached and the item
        /// keeps the requested key.
        /// </summary>
        public static bool Find(this SCEntitySessionFieldHistory item, IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustBeFound, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            int savedSCEntitySessionFieldHistoryId;
            int savedPersonSessionId;
            int savedSCEntitySessionFieldId;
            // The current key is captured before SetKey overwrites it, because the miss path needs
            // it.
            item.GetKey(out savedSCEntitySessionFieldHistoryId, out savedPersonSessionId, out savedSCEntitySessionFieldId);
            item.SetKey(scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // Only reached when Select returned false.
            item.SetKey(savedSCEntitySessionFieldHistoryId, savedPersonSessionId, savedSCEntitySessionFieldId);
            return false;
        }

        /// <summary>
        /// Async twin of Find with the same order of steps. The saved key is restored only after
        /// the awaited select has completed with false.
        /// </summary>
        public static async Task<bool> FindAsync(this SCEntitySessionFieldHistory item, IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustBeFound, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            int savedSCEntitySessionFieldHistoryId;
            int savedPersonSessionId;
            int savedSCEntitySessionFieldId;
            item.GetKey(out savedSCEntitySessionFieldHistoryId, out savedPersonSessionId, out savedSCEntitySessionFieldId);
            item.SetKey(scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(savedSCEntitySessionFieldHistoryId, savedPersonSessionId, savedSCEntitySessionFieldId);
            return false;
        }

        public static bool Select(this SCEntitySessionFieldHistory item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCEntitySessionFieldHistory item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects by whatever key the item's RecordData holds at the time of the call, so SetKey
        /// must run first. The fixed string is passed to the orm alongside the record, and
        /// mustBeFound goes through unchanged.
        /// </summary>
        public static bool Select(this SCEntitySessionFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCEntitySessionFieldHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this SCEntitySessionFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCEntitySessionFieldHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData. The orm's result is not surfaced, so the caller gets no
        /// success flag.
        /// </summary>
        public static void AddNew(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Returns the orm's bool unchanged. The optional field indexes are cast to ints first.
        /// </summary>
        public static bool Update(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionFieldHistory item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// The choice between insert and update is made inside the orm. This method only converts
        /// the field indexes and relays the bool.
        /// </summary>
        public static bool InsertOrUpdate(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionFieldHistory item, IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes the row matching the item's RecordData. mustSucceed is passed to the orm as is.
        /// </summary>
        public static bool Delete(this SCEntitySessionFieldHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCEntitySessionFieldHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone. It builds a fresh item and sets only the three key values, so
        /// every other field keeps the constructor's defaults.
        /// </summary>
        public static bool Delete(IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustSucceed)
        {
            SCEntitySessionFieldHistory item = new SCEntitySessionFieldHistory();
            item.SetKey(scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId, bool mustSucceed)
        {
            SCEntitySessionFieldHistory item = new SCEntitySessionFieldHistory();
            item.SetKey(scEntitySessionFieldHistoryId, personSessionId, scEntitySessionFieldId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sets the three properties that Find, Select and the key-only Delete depend on. The
        /// argument order must match GetKey.
        /// </summary>
        public static void SetKey(this SCEntitySessionFieldHistory item, int scEntitySessionFieldHistoryId, int personSessionId, int scEntitySessionFieldId)
        {
            item.SCEntitySessionFieldHistoryId = scEntitySessionFieldHistoryId;
            item.PersonSessionId = personSessionId;
            item.SCEntitySessionFieldId = scEntitySessionFieldId;
        }

        /// <summary>
        /// Mirror of SetKey, used by Find to snapshot the key before changing it.
        /// </summary>
        public static void GetKey(this SCEntitySessionFieldHistory item, out int scEntitySessionFieldHistoryId, out int personSessionId, out int scEntitySessionFieldId)
        {
            scEntitySessionFieldHistoryId = item.SCEntitySessionFieldHistoryId;
            personSessionId = item.PersonSessionId;
            scEntitySessionFieldId = item.SCEntitySessionFieldId;
        }

        /// <summary>
        /// Only this overload has optional parameters. By default it passes null lists, no
        /// condition, a top limit of -1 and distinct false.
        /// </summary>
        public static SCEntitySessionFieldHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync form, the caller must supply every argument. distinct is fixed to false.
        /// </summary>
        public static Task<SCEntitySessionFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by SCEntitySessionFieldHistoryMetadata.Invariant. sqlCondition is
        /// handed to the orm as raw text, and both index lists are cast to ints. Each returned
        /// record is wrapped by SCEntitySessionFieldHistory.Create, and the results come back as an
        /// array.
        /// </summary>
        public static SCEntitySessionFieldHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(SCEntitySessionFieldHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(SCEntitySessionFieldHistory.Create);
        }

        public static async Task<SCEntitySessionFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The await must finish before ConvertAll can wrap the records, hence the
            // parenthesised await.
            return (await orm.ReadAllAsync(SCEntitySessionFieldHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(SCEntitySessionFieldHistory.Create);
        }

        public static int InsertAll(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps the items to their RecordData in list order and returns the orm's int result.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items, IEnumerable<SCEntitySessionFieldHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field-index list, so deletion goes by each item's whole RecordData.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCEntitySessionFieldHistory> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Casts the enum to its underlying int; a member whose value is 2 becomes 2. It is used as
        /// a method group by every NullableConvertAll call here.
        /// </summary>
        private static int CastFieldIndexToInt(SCEntitySessionFieldHistoryFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method group for ConvertAll in the batch methods, exposing each item's RecordData.
        /// </summary>
        private static RecordData GetRecordData(SCEntitySessionFieldHistory item)
        {
            return item.RecordData;
        }
    }
}
