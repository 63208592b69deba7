/*
 * Gives LayoutHistory records load, insert, update, upsert and delete operations against an IOrm,
 * each in a blocking and a Task-returning form, plus static batch versions that work over lists.
 * Every call reduces to the item's RecordData and, where given, a list of LayoutHistoryFieldIndex
 * values cast to int, then hands both to the matching IOrm method. The shorter overloads forward
 * null in place of the field list. Find is the one method with state of its own: it writes a
 * two-part key (LayoutHistoryId, LayoutId) into the item before Select and puts the old key back
 * when nothing is found.
 */
namespace FenlaNor.AMS.Metadata
{
    using DalneTor.Metadata;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class LayoutHistoryOrm
    {
        /// <summary>
        /// Shorthand for the six-argument Find with no field list, so the orm receives null where
        /// field indexes would go.
        /// </summary>
        public static bool Find(this LayoutHistory item, IOrm orm, int layoutHistoryId, int layoutId, bool mustBeFound)
        {
            return Find(item, orm, layoutHistoryId, layoutId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this LayoutHistory item, IOrm orm, int layoutHistoryId, int layoutId, bool mustBeFound)
        {
            return FindAsync(item, orm, layoutHistoryId, layoutId, mustBeFound, null);
        }

        /// <summary>
        /// Lookup by key that leaves the item's key as it was on a miss. The current key is read
        /// first, the requested key is written, and Select is asked to load the record. Only a
        /// false result restores the old pair, so a hit leaves the item holding the new key.
        /// Example: an item keyed (5, 2) that is asked for (9, 2), where Select reports no match,
        /// goes back to (5, 2).
        /// </summary>
        public static bool Find(this LayoutHistory item, IOrm orm, int layoutHistoryId, int layoutId, bool mustBeFound, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            int originalLayoutHistoryId;
            int originalLayoutId;
            item.GetKey(out originalLayoutHistoryId, out originalLayoutId);
            item.SetKey(layoutHistoryId, layoutId);
            // Select is handed the item after SetKey, so the lookup uses the requested pair rather
            // than the original one.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Reached only on a false result from Select.
            item.SetKey(originalLayoutHistoryId, originalLayoutId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find, with the select awaited; the key
        /// swap happens synchronously before the first await.
        /// </summary>
        public static async Task<bool> FindAsync(this LayoutHistory item, IOrm orm, int layoutHistoryId, int layoutId, bool mustBeFound, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            int originalLayoutHistoryId;
            int originalLayoutId;
            item.GetKey(out originalLayoutHistoryId, out originalLayoutId);
            item.SetKey(layoutHistoryId, layoutId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(originalLayoutHistoryId, originalLayoutId);
            return false;
        }

        public static bool Select(this LayoutHistory item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this LayoutHistory item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The table name is passed here as the literal "LayoutHistory", while FindAll works from
        /// LayoutHistoryMetadata.Invariant instead.
        /// </summary>
        public static bool Select(this LayoutHistory item, IOrm orm, bool mustBeFound, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "LayoutHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this LayoutHistory item, IOrm orm, bool mustBeFound, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this LayoutHistory item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this LayoutHistory item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Unlike Update and InsertOrUpdate, the insert path returns no bool; the item's RecordData
        /// and the converted field list go to the orm as they are.
        /// </summary>
        public static void AddNew(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this LayoutHistory item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this LayoutHistory item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns whatever bool IOrm.Update reports for this record, with the field list converted
        /// the same way as in Select.
        /// </summary>
        public static bool Update(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this LayoutHistory item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this LayoutHistory item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this LayoutHistory item, IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete takes no field list; the orm gets only RecordData and the mustSucceed flag.
        /// </summary>
        public static bool Delete(this LayoutHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this LayoutHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading first. A new LayoutHistory gets just the two key values,
        /// and every other field keeps whatever the constructor gives it before the instance-level
        /// Delete runs.
        /// </summary>
        public static bool Delete(IOrm orm, int layoutHistoryId, int layoutId, bool mustSucceed)
        {
            var item = new LayoutHistory();
            item.SetKey(layoutHistoryId, layoutId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Same as the blocking form; the returned Task is the orm's own and is not awaited here.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int layoutHistoryId, int layoutId, bool mustSucceed)
        {
            var item = new LayoutHistory();
            item.SetKey(layoutHistoryId, layoutId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Writes the two-part key in a fixed order, layoutHistoryId then layoutId; Find and the
        /// key-based Delete set keys only through this method.
        /// </summary>
        public static void SetKey(this LayoutHistory item, int layoutHistoryId, int layoutId)
        {
            item.LayoutHistoryId = layoutHistoryId;
            item.LayoutId = layoutId;
        }

        /// <summary>
        /// Counterpart of SetKey, with out parameters in the same order; Find uses it to save the
        /// key it may need to restore.
        /// </summary>
        public static void GetKey(this LayoutHistory item, out int layoutHistoryId, out int layoutId)
        {
            layoutHistoryId = item.LayoutHistoryId;
            layoutId = item.LayoutId;
        }

        /// <summary>
        /// Thanks to the optional arguments, FindAll(orm) passes null field and order lists, a null
        /// condition, -1 for topLimitCount, and false for distinct, which the forwarding call adds.
        /// </summary>
        public static LayoutHistory[] FindAll(IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<LayoutHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the blocking form, these parameters have no defaults, so callers must pass all
        /// four.
        /// </summary>
        public static Task<LayoutHistory[]> FindAllAsync(IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through the orm using LayoutHistoryMetadata.Invariant, then wraps each
        /// returned RecordData in a LayoutHistory through LayoutHistory.Create; sqlCondition goes
        /// to ReadAll unchanged as text.
        /// </summary>
        public static LayoutHistory[] FindAll(IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, LayoutHistory>(orm.ReadAll(LayoutHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), LayoutHistory.Create);
        }

        public static async Task<LayoutHistory[]> FindAllAsync(IOrm orm, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, LayoutHistory>(await orm.ReadAllAsync(LayoutHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), LayoutHistory.Create);
        }

        public static int InsertAll(IOrm orm, IList<LayoutHistory> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutHistory> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch calls map each item to its RecordData through GetRecordData and return the orm's
        /// int result; the same pattern covers UpdateAll, InsertOrUpdateAll and DeleteAll.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<LayoutHistory> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutHistory> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<LayoutHistory> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutHistory> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutHistory> items, IEnumerable<LayoutHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Like the single Delete, DeleteAll sends no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<LayoutHistory> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<LayoutHistory> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Used as the converter for every field-index list in this class; the orm API takes plain
        /// ints, so each enum value passes as its underlying number.
        /// </summary>
        private static int CastFieldIndexToInt(LayoutHistoryFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method group handed to ConvertAll, so each list of items becomes a list of RecordData
        /// for the batch orm calls.
        /// </summary>
        private static RecordData GetRecordData(LayoutHistory item)
        {
            return item.RecordData;
        }
    }
}
