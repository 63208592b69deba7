/*
 * Adds data-access operations for a session batch by forwarding each one to an IOrm, working on
 * the batch's RecordData. Typed field-index enums are turned into ints through CastFieldIndexToInt
 * before they reach the orm. Overloads without a field list pass null in its place. Single-item
 * calls work on the item's own record, and Find also moves the item's key through SetKey and
 * GetKey. Bulk calls map each batch to its RecordData with GetRecordData. FindAll goes the other
 * way: it reads rows through SCPersonSessionBatchMetadata.Invariant and wraps each row with
 * SCPersonSessionBatch.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Utilities;
using DalneTor.Metadata;

using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCPersonSessionBatchOrm
    {
        #region "Select"

        /// <summary>
        /// Forwards to the full overload with a null field list; its result is that overload's
        /// result.
        /// </summary>
        public static bool Find(this SCPersonSessionBatch item, IOrm orm, int batchId, bool mustBeFound)
        {
			return item.Find(orm, batchId, mustBeFound, null);
        }

        public static async Task<bool> FindAsync(this SCPersonSessionBatch item, IOrm orm, int batchId, bool mustBeFound)
        {
            return await item.FindAsync(orm, batchId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row for batchId into this item. The item's current key is saved, the new key
        /// is written, and Select reads with that key. On a false result the saved key is written
        /// back, so a failed lookup does not leave the item pointing at a row it never loaded.
        /// Example: an item with BatchId 5 calls Find(orm, 9, false). If no row 9 is returned,
        /// BatchId is 5 again and the call returns false.
        /// </summary>
        public static bool Find(this SCPersonSessionBatch item, IOrm orm, int batchId, bool mustBeFound, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
			// get current key
			int currBatchId;
			// The old key has to be read before SetKey below overwrites it.
			item.GetKey(out currBatchId			);

			// set new key
			SetKey(item, batchId			);

			// select
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// if not found or failure, revert back to original key
			SetKey(item, currBatchId			);

			return false;
        }

        /// <summary>
        /// Same key save, set and restore steps as Find, awaiting SelectAsync; the restore runs
        /// only after the awaited result comes back false.
        /// </summary>
        public static async Task<bool> FindAsync(this SCPersonSessionBatch item, IOrm orm, int batchId, bool mustBeFound, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
			// get current key
			int currBatchId;
			item.GetKey(out currBatchId			);

			// set new key
			SetKey(item, batchId			);

			// select
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// if not found or failure, revert back to original key
			SetKey(item, currBatchId			);

			return false;
        }

        public static bool Select(this SCPersonSessionBatch item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static async Task<bool> SelectAsync(this SCPersonSessionBatch item, IOrm orm, bool mustBeFound)
        {
            return await item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads into the item's own RecordData, so the row's values appear through the item's
        /// properties. The name string and the converted field indexes go to orm.Select as given,
        /// and mustBeFound is passed through untouched.
        /// </summary>
        public static bool Select(this SCPersonSessionBatch item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
			return orm.Select(item.RecordData, mustBeFound
          , "SCPersonSessionBatch"
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        /// <summary>
        /// Async form of Select with the same arguments; the bool comes from orm.SelectAsync.
        /// </summary>
        public static async Task<bool> SelectAsync(this SCPersonSessionBatch item, IOrm orm, bool mustBeFound, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
			return await orm.SelectAsync(item.RecordData, mustBeFound
          , "SCPersonSessionBatch"
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "Insert"

        /// <summary>
        /// Insert has no result here; whatever orm.Insert reports about success is not returned.
        /// </summary>
        public static void AddNew(this SCPersonSessionBatch item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static async Task AddNewAsync(this SCPersonSessionBatch item, IOrm orm)
        {
            await item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// The item's RecordData is handed over together with the converted field indexes.
        /// </summary>
        public static void AddNew(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task AddNewAsync(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "Update"

        /// <summary>
        /// Returns the bool from orm.Update unchanged.
        /// </summary>
        public static bool Update(this SCPersonSessionBatch item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static async Task<bool> UpdateAsync(this SCPersonSessionBatch item, IOrm orm)
        {
            return await item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Writes the item's current RecordData, keyed by whatever BatchId holds at the time of the
        /// call.
        /// </summary>
        public static bool Update(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task<bool> UpdateAsync(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return await orm.UpdateAsync(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "InsertOrUpdate"

        /// <summary>
        /// Lets the orm choose between insert and update for this record, and returns its bool.
        /// </summary>
        public static bool InsertOrUpdate(this SCPersonSessionBatch item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static async Task<bool> InsertOrUpdateAsync(this SCPersonSessionBatch item, IOrm orm)
        {
            return await item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task<bool> InsertOrUpdateAsync(this SCPersonSessionBatch item, IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return await orm.InsertOrUpdateAsync(item.RecordData
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "Delete"

		/// <summary>
		/// Deletes by the item's record; mustSucceed is forwarded to the orm, which alone decides
		/// what a missed row does.
		/// </summary>
		public static bool Delete(this SCPersonSessionBatch item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

		public static async Task<bool> DeleteAsync(this SCPersonSessionBatch item, IOrm orm, bool mustSucceed)
        {
            return await orm.DeleteAsync(item.RecordData, mustSucceed);
        }

		/// <summary>
		/// Deletes by key without a loaded item. A new batch is made, only BatchId is set, and the
		/// instance overload is called. Every field other than the key keeps whatever value a new
		/// instance starts with.
		/// </summary>
		public static bool Delete(IOrm orm, int batchId, bool mustSucceed)
		{
			// create item with key
			var item = new SCPersonSessionBatch();
			SetKey(item, batchId			);

			// delete
            return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Async twin of the key-only Delete, built in the same two steps.
		/// </summary>
		public static async Task<bool> DeleteAsync(IOrm orm, int batchId, bool mustSucceed)
		{
			// create item with key
			var item = new SCPersonSessionBatch();
			SetKey(item, batchId			);

			// delete
            return await item.DeleteAsync(orm, mustSucceed);
		}

        #endregion

        #region "Set/Get Key"

        /// <summary>
        /// BatchId is the only key value these helpers touch; Find and the key-only Delete rely on
        /// this pair.
        /// </summary>
        public static void SetKey(this SCPersonSessionBatch item, int batchId			)
        {
            item.BatchId = batchId;
        }

        public static void GetKey(this SCPersonSessionBatch item, out int batchId)
        {
            batchId = item.BatchId;
        }

        #endregion

        #region "FindAll"
        
        /// <summary>
        /// Defaults to all fields, no condition, no ordering, a topLimitCount of -1 and
        /// non-distinct rows. The async overload below has no default values, so callers must pass
        /// each argument.
        /// </summary>
        public static SCPersonSessionBatch[] FindAll(IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCPersonSessionBatchFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static async Task<SCPersonSessionBatch[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionBatchFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return await FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Hands the invariant metadata, converted select fields, raw SQL condition, converted
        /// order fields, limit and distinct flag to orm.ReadAll in that order. Each returned
        /// RecordData is then wrapped in a batch by SCPersonSessionBatch.Create.
        /// </summary>
        public static SCPersonSessionBatch[] FindAll(IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionBatchFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var data = orm.ReadAll(SCPersonSessionBatchMetadata.Invariant
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
          , sqlCondition
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt)
			, topLimitCount
            , distinct);

			return Utilities.ConvertAll<RecordData, SCPersonSessionBatch>(data, SCPersonSessionBatch.Create);           
        }

        /// <summary>
        /// Same steps as FindAll, awaiting orm.ReadAllAsync before the rows are wrapped.
        /// </summary>
        public static async Task<SCPersonSessionBatch[]> FindAllAsync(IOrm orm, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCPersonSessionBatchFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var data = await orm.ReadAllAsync(SCPersonSessionBatchMetadata.Invariant
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
          , sqlCondition
			,Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt)
			, topLimitCount
            , distinct);

			return Utilities.ConvertAll<RecordData, SCPersonSessionBatch>(data, SCPersonSessionBatch.Create);           
        }
        
        #endregion

        #region "InsertAll"

        /// <summary>
        /// Each item is reduced to its RecordData in list order; null goes in as the field list,
        /// and the int comes from the orm unchanged.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return orm.InsertAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }

        public static async Task<int> InsertAllAsync(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return await orm.InsertAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }


        /// <summary>
        /// Same as the shorter overload, except the field indexes are converted and passed instead
        /// of null.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task<int> InsertAllAsync(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return await orm.InsertAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "UpdateAll"

        /// <summary>
        /// Updates every item's record with a null field list; the returned int is the orm's.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return orm.UpdateAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }

        public static async Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return await orm.UpdateAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }


        /// <summary>
        /// Typed field indexes are converted to ints here, with the same cast used by the
        /// single-item calls.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task<int> UpdateAllAsync(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return await orm.UpdateAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "InsertOrUpdateAll"

        /// <summary>
        /// Bulk insert-or-update over each item's RecordData; the orm picks the action for each
        /// record.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }

        public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSessionBatch> items)
        {
            return await orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData), null);
        }


        public static int InsertOrUpdateAll(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCPersonSessionBatch> items, IEnumerable<SCPersonSessionBatchFieldIndex> fieldIndexes)
        {
            return await orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData)
			, Utilities.NullableConvertAll<SCPersonSessionBatchFieldIndex, int>(fieldIndexes, CastFieldIndexToInt)
			);
        }

        #endregion

        #region "DeleteAll"
        
        /// <summary>
        /// DeleteAll takes no field list; only the records themselves are passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SCPersonSessionBatch> items)
        {
			return orm.DeleteAll(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData) );
        }

        public static async Task<int> DeleteAllAsync(IOrm orm, IList<SCPersonSessionBatch> items)
        {
			return await orm.DeleteAllAsync(Utilities.ConvertAll<SCPersonSessionBatch, RecordData>(items, GetRecordData) );
        }
        
        #endregion

        #region "Private Helpers"

        /// <summary>
        /// Passes the enum's numeric value to the orm, so the enum values are what the orm receives
        /// as field positions.
        /// </summary>
        private static int CastFieldIndexToInt(SCPersonSessionBatchFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as the converter for the bulk calls; it returns the item's RecordData property as
        /// is.
        /// </summary>
        private static RecordData GetRecordData(SCPersonSessionBatch item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
