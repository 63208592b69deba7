/*
 * Extension and static helpers that persist ScheduledTask entities through an IOrm by handing the
 * item's RecordData, or a batch of them, to the matching IOrm call. Typed field-index lists are
 * turned into ints by CastFieldIndexToInt before they reach the IOrm, and overloads that omit the
 * field list pass null in its place. Find sets the wanted key on the item with SetKey and then
 * runs Select, which reads by whatever key the item already holds. Batch methods map each entity
 * to its record through GetRecordData. The sync and async forms pass the same arguments in the
 * same order.
 */
using System;

using System.Collections.Generic;


using System.IO;

using System.Threading.Tasks;



using DalneTor.Metadata;



namespace FenlaNor.AMS.Metadata

{
    public static class ScheduledTaskOrm

    {

        /// <summary>
        /// Short form of Find that forwards null for the field list to the full overload.
        /// </summary>
        public static bool Find(this ScheduledTask item, IOrm orm, int scheduledTaskId, bool mustBeFound)

        {
            return Find(item, orm, scheduledTaskId, mustBeFound, null);
        }



        public static Task<bool> FindAsync(this ScheduledTask item, IOrm orm, int scheduledTaskId, bool mustBeFound)

        {
            return FindAsync(item, orm, scheduledTaskId, mustBeFound, null);
        }



        /// <summary>
        /// Loads the record whose key is scheduledTaskId into item. The current key is saved first
        /// and written back when Select returns false, so a miss leaves the item as it was. For
        /// example, an item with id 5 on which Find(..., 9, ...) finds nothing keeps id 5. A hit
        /// leaves the item with id 9 and the loaded field values.
        /// </summary>
        public static bool Find(this ScheduledTask item, IOrm orm, int scheduledTaskId, bool mustBeFound, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {

            int originalId;

            GetKey(item, out originalId);

            SetKey(item, scheduledTaskId);

            // Select reads by the key held in the record, so SetKey has to run before it.
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;

            SetKey(item, originalId);

            return false;

        }



        /// <summary>
        /// Async twin of Find with the same save, set and restore order. The old key is put back
        /// only after the awaited select has completed with false.
        /// </summary>
        public async static Task<bool> FindAsync(this ScheduledTask item, IOrm orm, int scheduledTaskId, bool mustBeFound, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {

            int originalId;

            GetKey(item, out originalId);

            SetKey(item, scheduledTaskId);

            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;

            SetKey(item, originalId);

            return false;

        }



        public static bool Select(this ScheduledTask item, IOrm orm, bool mustBeFound)

        {
            return Select(item, orm, mustBeFound, null);
        }



        public static Task<bool> SelectAsync(this ScheduledTask item, IOrm orm, bool mustBeFound)

        {
            return SelectAsync(item, orm, mustBeFound, null);
        }





        /// <summary>
        /// Reads into item.RecordData by the key the item already holds, under the table name
        /// "ScheduledTask". Callers who only have an id should use Find, which sets the key first.
        /// </summary>
        public static bool Select(this ScheduledTask item, IOrm orm, bool mustBeFound, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.Select(item.RecordData, mustBeFound, "ScheduledTask", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<bool> SelectAsync(this ScheduledTask item, IOrm orm, bool mustBeFound, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "ScheduledTask", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static void AddNew(this ScheduledTask item, IOrm orm)

        {
            AddNew(item, orm, null);
        }



        public static Task AddNewAsync(this ScheduledTask item, IOrm orm)

        {
            return AddNewAsync(item, orm, null);
        }



        /// <summary>
        /// Inserts the wrapped record. Any fieldIndexes given are cast to ints and passed to Insert
        /// together with the record.
        /// </summary>
        public static void AddNew(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public async static Task AddNewAsync(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static bool Update(this ScheduledTask item, IOrm orm)

        {
            return Update(item, orm, null);
        }



        public static Task<bool> UpdateAsync(this ScheduledTask item, IOrm orm)

        {
            return UpdateAsync(item, orm, null);
        }



        /// <summary>
        /// Returns the IOrm's bool unchanged. The record's own key identifies the row.
        /// </summary>
        public static bool Update(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<bool> UpdateAsync(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static bool InsertOrUpdate(this ScheduledTask item, IOrm orm)

        {
            return InsertOrUpdate(item, orm, null);
        }



        public static Task<bool> InsertOrUpdateAsync(this ScheduledTask item, IOrm orm)

        {
            return InsertOrUpdateAsync(item, orm, null);
        }



        /// <summary>
        /// Passes the record and the optional int field list to the IOrm's combined call. This
        /// class does not itself decide whether to insert or to update.
        /// </summary>
        public static bool InsertOrUpdate(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<bool> InsertOrUpdateAsync(this ScheduledTask item, IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)

        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }





        /// <summary>
        /// Deletes by the record the item wraps. mustSucceed goes straight to the IOrm.
        /// </summary>
        public static bool Delete(this ScheduledTask item, IOrm orm, bool mustSucceed)

        {
            return orm.Delete(item.RecordData, mustSucceed);
        }



        public static Task<bool> DeleteAsync(this ScheduledTask item, IOrm orm, bool mustSucceed)

        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id alone. A fresh ScheduledTask gets only its key set through SetKey and then
        /// goes through the item-based Delete, so the row does not have to be loaded first.
        /// </summary>
        public static bool Delete(IOrm orm, int scheduledTaskId, bool mustSucceed)

        {
            ScheduledTask item = new ScheduledTask();
            SetKey(item, scheduledTaskId);
            return Delete(item, orm, mustSucceed);
        }



        public static Task<bool> DeleteAsync(IOrm orm, int scheduledTaskId, bool mustSucceed)

        {
            ScheduledTask item = new ScheduledTask();
            SetKey(item, scheduledTaskId);
            return DeleteAsync(item, orm, mustSucceed);
        }



        /// <summary>
        /// SetKey and GetKey are the only places here that touch the key property. Find and the
        /// id-based Delete both go through them.
        /// </summary>
        public static void SetKey(this ScheduledTask item,  int scheduledTaskId)

        {

            item.ScheduledTaskId = scheduledTaskId;

        }



        public static void GetKey(this ScheduledTask item, out int scheduledTaskId)

        {

            scheduledTaskId = item.ScheduledTaskId;

        }



        /// <summary>
        /// Reads many rows using ScheduledTaskMetadata.Invariant and wraps each returned record
        /// with ScheduledTask.Create. This overload fixes distinct to false. Its optional arguments
        /// default to null and -1 and are handed on unchanged.
        /// </summary>
        public static ScheduledTask[] FindAll(IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ScheduledTaskFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)

        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }



        /// <summary>
        /// Unlike the sync form, this overload has no default values, so callers must supply every
        /// argument.
        /// </summary>
        public static Task<ScheduledTask[]> FindAllAsync(IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskFieldIndex> orderByFieldIndexes, int topLimitCount)

        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }



        public static ScheduledTask[] FindAll(IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)

        {

            // Both the field list and the order-by list are cast to ints. sqlCondition and
            // topLimitCount reach ReadAll exactly as given.
            return Utilities.ConvertAll((orm.ReadAll(ScheduledTaskMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)

                , sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct)), ScheduledTask.Create);

        }



        public async static Task<ScheduledTask[]> FindAllAsync(IOrm orm, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)

        {

            return Utilities.ConvertAll((await orm.ReadAllAsync(ScheduledTaskMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)

                , sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct)), ScheduledTask.Create);

        }



        /// <summary>
        /// Short batch insert that forwards null for the field list.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ScheduledTask> items)
        {
            return InsertAll(orm, items, null);
        }



        public static Task<int> InsertAllAsync(IOrm orm, IList<ScheduledTask> items)
        {
            return InsertAllAsync(orm, items, null);
        }



        /// <summary>
        /// Maps each item to its RecordData through GetRecordData and inserts the batch in one IOrm
        /// call. The returned int is whatever InsertAll reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<int> InsertAllAsync(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static int UpdateAll(IOrm orm, IList<ScheduledTask> items)
        {
            return UpdateAll(orm, items, null);
        }



        public static Task<int> UpdateAllAsync(IOrm orm, IList<ScheduledTask> items)
        {
            return UpdateAllAsync(orm, items, null);
        }



        /// <summary>
        /// Same record mapping as InsertAll. The count comes from the IOrm's UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<int> UpdateAllAsync(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static int InsertOrUpdateAll(IOrm orm, IList<ScheduledTask> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }



        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ScheduledTask> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }



        /// <summary>
        /// Same mapping again, this time passed to the IOrm's batch InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ScheduledTask> items, IEnumerable<ScheduledTaskFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }



        /// <summary>
        /// The batch delete takes no field list; only the records are passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ScheduledTask> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }



        public static Task<int> DeleteAllAsync(IOrm orm, IList<ScheduledTask> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Enum-to-int conversion used for every field list and order-by list in this class.
        /// </summary>
        private static int CastFieldIndexToInt(ScheduledTaskFieldIndex index) { return (int)index; }

        /// <summary>
        /// Method-group helper used by the batch methods so that the IOrm receives records rather
        /// than entities.
        /// </summary>
        private static RecordData GetRecordData(ScheduledTask item) { return item.RecordData; }

    }

}
