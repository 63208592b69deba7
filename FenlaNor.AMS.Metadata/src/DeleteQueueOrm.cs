/*
 * Extension and static helpers that run create, read, update and delete work for DeleteQueue
 * records by passing each item's RecordData to an IOrm. Every operation comes in a sync and an
 * async form that share the same steps. Shorter overloads forward to the full overload with null
 * for the field list, and the full overloads turn DeleteQueueFieldIndex values into ints through
 * CastFieldIndexToInt before calling the orm. Keyed lookups and deletes first set the item's key
 * with SetKey. Batch methods map each item to its RecordData and return the count the orm reports.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Holds no state of its own: every method reads or writes only the DeleteQueue passed in or
    /// builds a new one, so calls on different items do not affect each other.
    /// </summary>
    public static class DeleteQueueOrm
    {
        /// <summary>
        /// Forwards with a null field list, so how much of the record is read is left to
        /// NullableConvertAll and the orm's handling of null.
        /// </summary>
        public static bool Find(this DeleteQueue item, IOrm orm, int deleteQueueId, bool mustBeFound)
        {
            return item.Find(orm, deleteQueueId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this DeleteQueue item, IOrm orm, int deleteQueueId, bool mustBeFound)
        {
            return item.FindAsync(orm, deleteQueueId, mustBeFound, null);
        }

        /// <summary>
        /// Moves the item onto the requested key and keeps that key only if Select reports success;
        /// the item is changed in place rather than a new one being returned.
        /// </summary>
        public static bool Find(this DeleteQueue item, IOrm orm, int deleteQueueId, bool mustBeFound, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            // The current key is saved first so it can be put back if the lookup fails.
            int savedDeleteQueueId;
            item.GetKey(out savedDeleteQueueId);
            // Select finds the row by the key stored in RecordData, so the new key must be set
            // before the call.
            item.SetKey(deleteQueueId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            // On a false result the old key is restored: an item at key 5 asked for key 9 holds 9
            // during the select and goes back to 5 if the row is not found.
            item.SetKey(savedDeleteQueueId);
            return false;
        }

        /// <summary>
        /// Same save, set and restore steps as Find, with the select awaited; the new key is
        /// already on the item while the await is pending.
        /// </summary>
        public static async Task<bool> FindAsync(this DeleteQueue item, IOrm orm, int deleteQueueId, bool mustBeFound, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            int savedDeleteQueueId;
            item.GetKey(out savedDeleteQueueId);
            item.SetKey(deleteQueueId);
            // Only a true result returns early, so the restore step below runs only when
            // SelectAsync completes with false.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedDeleteQueueId);
            return false;
        }

        public static bool Select(this DeleteQueue item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this DeleteQueue item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads by whatever key the item already holds, passing the fixed name "DeleteQueue" and
        /// the converted field list straight through to the orm.
        /// </summary>
        public static bool Select(this DeleteQueue item, IOrm orm, bool mustBeFound, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "DeleteQueue", fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this DeleteQueue item, IOrm orm, bool mustBeFound, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "DeleteQueue", fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static void AddNew(this DeleteQueue item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this DeleteQueue item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's own RecordData; any key or values the orm writes back during the
        /// insert land on this same item.
        /// </summary>
        public static void AddNew(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool Update(this DeleteQueue item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this DeleteQueue item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// The bool result comes straight from orm.Update and is not checked or changed here.
        /// </summary>
        public static bool Update(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this DeleteQueue item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this DeleteQueue item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Single-item insert-or-update that passes the converted field list to the orm and returns
        /// its result unchanged.
        /// </summary>
        public static bool InsertOrUpdate(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this DeleteQueue item, IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's current RecordData; mustSucceed is passed through and what happens
        /// on failure is up to the orm.
        /// </summary>
        public static bool Delete(this DeleteQueue item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this DeleteQueue item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone: builds a fresh DeleteQueue, sets only its key and runs the item
        /// Delete, with no Select or Find beforehand.
        /// </summary>
        public static bool Delete(IOrm orm, int deleteQueueId, bool mustSucceed)
        {
            var item = new DeleteQueue();
            item.SetKey(deleteQueueId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int deleteQueueId, bool mustSucceed)
        {
            var item = new DeleteQueue();
            item.SetKey(deleteQueueId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The key is just the DeleteQueueId property, so SetKey and GetKey are the only key
        /// handling that Find and the static Delete rely on.
        /// </summary>
        public static void SetKey(this DeleteQueue item, int deleteQueueId)
        {
            item.DeleteQueueId = deleteQueueId;
        }

        public static void GetKey(this DeleteQueue item, out int deleteQueueId)
        {
            deleteQueueId = item.DeleteQueueId;
        }

        /// <summary>
        /// Only the sync overload gives defaults; all five values, including topLimitCount of -1 if
        /// not supplied, go through unchanged with distinct set to false.
        /// </summary>
        public static DeleteQueue[] FindAll(IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<DeleteQueueFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return DeleteQueueOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<DeleteQueue[]> FindAllAsync(IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DeleteQueueFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return DeleteQueueOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Both field lists go through the same enum-to-int conversion, the first choosing the
        /// fields to read and the second the ordering fields, along with the SQL condition text as
        /// given.
        /// </summary>
        public static DeleteQueue[] FindAll(IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DeleteQueueFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads by DeleteQueueMetadata.Invariant, then wraps each returned RecordData in a new
            // DeleteQueue through DeleteQueue.Create, keeping the order the orm returned.
            return orm.ReadAll(DeleteQueueMetadata.Invariant, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll<RecordData, DeleteQueue>(DeleteQueue.Create);
        }

        public static async Task<DeleteQueue[]> FindAllAsync(IOrm orm, IEnumerable<DeleteQueueFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DeleteQueueFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The ReadAllAsync result is awaited inside the parentheses first, so ConvertAll runs
            // on the finished record array.
            return (await orm.ReadAllAsync(DeleteQueueMetadata.Invariant, fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll<RecordData, DeleteQueue>(DeleteQueue.Create);
        }

        /// <summary>
        /// Forwards with a null field list; the count returned comes from the orm.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<DeleteQueue> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<DeleteQueue> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each item is mapped to its RecordData in list order before the batch is passed on, and
        /// the orm's count is returned as is.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<DeleteQueue> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<DeleteQueue> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, sending the list to orm.UpdateAll together with the converted
        /// field list.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<DeleteQueue> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<DeleteQueue> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch form of InsertOrUpdate; the orm chooses insert or update for each record and
        /// reports the count.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<DeleteQueue> items, IEnumerable<DeleteQueueFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<DeleteQueueFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        /// Unlike the other batch calls, DeleteAll takes no field list; only the mapped RecordData
        /// values are passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<DeleteQueue> items)
        {
            return orm.DeleteAll(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<DeleteQueue> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll<DeleteQueue, RecordData>(GetRecordData));
        }

        /// <summary>
        /// Gives the numeric value of a DeleteQueueFieldIndex member, the form the orm methods
        /// receive field lists in.
        /// </summary>
        private static int CastFieldIndexToInt(DeleteQueueFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as the converter for ConvertAll in the batch methods, returning the RecordData the
        /// item exposes.
        /// </summary>
        private static RecordData GetRecordData(DeleteQueue item)
        {
            return item.RecordData;
        }
    }
}
