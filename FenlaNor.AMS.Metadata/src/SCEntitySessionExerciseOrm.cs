/*
 * Extension helpers that hand SCEntitySessionExercise records to an IOrm for lookup, insert,
 * update, upsert and delete, one by one or as lists, each in a sync and an async form. Every
 * per-item call passes the item's own RecordData, so the orm reads and writes the same object the
 * item wraps. The key is the single int EntitySessionExerciseId held in that record. Find writes a
 * key with SetKey and then runs Select, putting the old key back on a miss. The shorter overloads
 * forward null for fieldIndexes, and the list methods map items to their RecordData through
 * GetRecordData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Extension helpers that run one SCEntitySessionExercise record, or a list of them, through an
    /// IOrm against the "SCEntitySessionExercise" table, each in a sync and an async form.
    /// </summary>
    public static class SCEntitySessionExerciseOrm
    {
        /// <summary>
        /// Passes null for fieldIndexes, so no field list is given to the orm.
        /// </summary>
        public static bool Find(this SCEntitySessionExercise item, IOrm orm, int entitySessionExerciseId, bool mustBeFound = false)
        {
            return Find(item, orm, entitySessionExerciseId, mustBeFound, null);
        }

        /// <summary>
        /// Unlike the sync Find, mustBeFound has no default here, so callers must always pass it.
        /// </summary>
        public static Task<bool> FindAsync(this SCEntitySessionExercise item, IOrm orm, int entitySessionExerciseId, bool mustBeFound)
        {
            return FindAsync(item, orm, entitySessionExerciseId, mustBeFound, null);
        }

        public static bool Find(this SCEntitySessionExercise item, IOrm orm, int entitySessionExerciseId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Remember the current key so that a miss leaves the item keyed as it was before the
            // call.
            int savedEntitySessionExerciseId;
            item.GetKey(out savedEntitySessionExerciseId);

            // Select reads the key from the item's RecordData, so the new key has to be set before
            // the query runs.
            item.SetKey(entitySessionExerciseId);
            // Worked case: an item keyed 7 calls Find(orm, 12); the key becomes 12 and Select
            // runs; on true the item stays keyed 12, and on false the key goes back to 7 and Find
            // returns false.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // The key is restored only when Select returns false; if Select throws, the item keeps
            // the key that was searched for.
            item.SetKey(savedEntitySessionExerciseId);
            return false;
        }

        public static async Task<bool> FindAsync(this SCEntitySessionExercise item, IOrm orm, int entitySessionExerciseId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Same rule as the sync Find: keep the old key so a miss can put it back.
            int savedEntitySessionExerciseId;
            item.GetKey(out savedEntitySessionExerciseId);

            item.SetKey(entitySessionExerciseId);
            // The key is set before the await, so while the query is pending the item already
            // holds the searched key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            // Restored only on a false result; an exception from SelectAsync leaves the searched
            // key in place.
            item.SetKey(savedEntitySessionExerciseId);
            return false;
        }

        /// <summary>
        /// Unlike Find, nothing is set here, so the item must already hold the key to look up, for
        /// example from SetKey.
        /// </summary>
        public static bool Select(this SCEntitySessionExercise item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Async form of the Select above; it also uses whatever key the item holds at call time.
        /// </summary>
        public static Task<bool> SelectAsync(this SCEntitySessionExercise item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this SCEntitySessionExercise item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Field indexes become their int enum values; the table name string must match the one
            // the orm knows this record by.
            return orm.Select(item.RecordData, mustBeFound, "SCEntitySessionExercise", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this SCEntitySessionExercise item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // The task comes straight from the orm, so any failure shows up when the caller awaits
            // it.
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCEntitySessionExercise", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Forwards null fieldIndexes to the full AddNew overload.
        /// </summary>
        public static void AddNew(this SCEntitySessionExercise item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this SCEntitySessionExercise item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        public static void AddNew(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // The item's own RecordData goes to the orm, so any value written into it during the
            // insert is visible on the item afterwards.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // The insert task is awaited here, so this method completes only after the orm's
            // insert does.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Forwards null fieldIndexes; the bool from the orm's update comes back unchanged.
        /// </summary>
        public static bool Update(this SCEntitySessionExercise item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this SCEntitySessionExercise item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // fieldIndexes, when given, are cast to ints the same way as in Select and AddNew.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Forwards null fieldIndexes to the full InsertOrUpdate overload.
        /// </summary>
        public static bool InsertOrUpdate(this SCEntitySessionExercise item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExercise item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Whether a row is inserted or updated is left to the orm; this method only passes the
            // record and field list and returns its bool.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExercise item, IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Delete(this SCEntitySessionExercise item, IOrm orm, bool mustSucceed)
        {
            // mustSucceed and the result go straight through to and from the orm; nothing on the
            // item changes here.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCEntitySessionExercise item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a record that holds only the key, so a delete needs no prior read.
        /// </summary>
        public static bool Delete(IOrm orm, int entitySessionExerciseId, bool mustSucceed)
        {
            // A new item starts from the metadata's default values, and only the key field is
            // written below.
            SCEntitySessionExercise item = new SCEntitySessionExercise();
            // The key must be in the record before Delete runs, since the record is the only thing
            // passed to the orm.
            item.SetKey(entitySessionExerciseId);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int entitySessionExerciseId, bool mustSucceed)
        {
            SCEntitySessionExercise item = new SCEntitySessionExercise();
            item.SetKey(entitySessionExerciseId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The key has one column, so setting EntitySessionExerciseId is the whole key write; Find
        /// and the static Delete both depend on it.
        /// </summary>
        public static void SetKey(this SCEntitySessionExercise item, int entitySessionExerciseId)
        {
            item.EntitySessionExerciseId = entitySessionExerciseId;
        }

        /// <summary>
        /// An out parameter is used for the key, so callers read it as in Find: declare an int,
        /// then call GetKey.
        /// </summary>
        public static void GetKey(this SCEntitySessionExercise item, out int entitySessionExerciseId)
        {
            entitySessionExerciseId = item.EntitySessionExerciseId;
        }

        /// <summary>
        /// Same as the full overload with distinct set to false.
        /// </summary>
        public static SCEntitySessionExercise[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync short FindAll, this overload has no defaults, so every argument must be
        /// given.
        /// </summary>
        public static Task<SCEntitySessionExercise[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static SCEntitySessionExercise[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Field and order-by lists are cast to ints; each returned RecordData is wrapped with
            // SCEntitySessionExercise.Create.
            IList<RecordData> recordDatas = orm.ReadAll(SCEntitySessionExerciseMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            // Each returned RecordData is wrapped in a new SCEntitySessionExercise through Create,
            // and the wrapped array is returned.
            return Utilities.ConvertAll(recordDatas, SCEntitySessionExercise.Create);
        }

        public static async Task<SCEntitySessionExercise[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Same query as the sync FindAll; the table metadata comes from
            // SCEntitySessionExerciseMetadata.Invariant, not a table name string.
            IList<RecordData> recordDatas = await orm.ReadAllAsync(SCEntitySessionExerciseMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
            return Utilities.ConvertAll(recordDatas, SCEntitySessionExercise.Create);
        }

        /// <summary>
        /// Forwards null fieldIndexes; the int result is whatever count the orm's InsertAll
        /// returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // The orm gets the items' own RecordData instances, not copies, so anything it writes
            // into them shows up on the items.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Same mapping as the sync InsertAll: each item's own RecordData, not a copy, is
            // handed to the orm.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Forwards null fieldIndexes to the full UpdateAll overload.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // Items become their RecordData in one pass, and the orm's int result is returned
            // unchanged.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            // Forwards null fieldIndexes; the orm decides for each record whether to insert or
            // update it.
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            // The items' RecordData instances are passed as is, so values the orm writes during
            // the upsert show up on the items.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExercise> items, IEnumerable<SCEntitySessionExerciseFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            // Only the RecordData of each item is passed; deletion is decided from those records.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCEntitySessionExercise> items)
        {
            // Async form of DeleteAll; unlike the single-item Delete, there is no mustSucceed flag
            // here.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #region Helper Functions

        /// <summary>
        /// Relies on each enum value being the same as the field's position in the record metadata.
        /// </summary>
        private static int CastFieldIndexToInt(SCEntitySessionExerciseFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as a method group with Utilities.ConvertAll, so each list method passes the items'
        /// own RecordData instances to the orm.
        /// </summary>
        private static RecordData GetRecordData(SCEntitySessionExercise item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
