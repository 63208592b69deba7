/*
 * Extension and static helpers that persist SCEntitySessionExerciseField records through an IOrm.
 * Each helper hands the ORM the item's RecordData, plus either the table name or
 * SCEntitySessionExerciseFieldMetadata.Invariant, plus optional field index lists converted from
 * the enum to Int32. Every operation comes as a sync and async pair, and the shorter overloads
 * forward null for the index list (and false for distinct) to the full overload. The record key is
 * the pair EntitySessionExerciseId and ExerciseFieldId, written and read through SetKey and
 * GetKey. Find and the keyed Delete use that key to address one row before calling the ORM.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Holds no state of its own; every method works on the RecordData of the item or items passed
    /// in, so the ORM sees whatever values those records hold at the moment of the call.
    /// </summary>
    public static class SCEntitySessionExerciseFieldOrm
    {
        /// <summary>
        /// Sync shorthand for Find with no field index list; mustBeFound defaults to false here,
        /// while the async counterpart requires it to be passed.
        /// </summary>
        public static Boolean Find(this SCEntitySessionExerciseField item, IOrm orm,
            Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId, Boolean mustBeFound = false)
        {
            return Find(item, orm,
                entitySessionExerciseId, exerciseFieldId, mustBeFound, null);
        }

        public static Task<Boolean> FindAsync(this SCEntitySessionExerciseField item,
            IOrm orm, Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId,
            Boolean mustBeFound)
        {
            return FindAsync(item, orm,
                entitySessionExerciseId, exerciseFieldId, mustBeFound, null);
        }

        /// <summary>
        /// Looks up a row by key: it saves the item's current key, writes the requested key, then
        /// selects into the item's RecordData. On a false result the saved key is written back, so
        /// a miss leaves the key as it was; only the two key fields are restored, and Find does not
        /// touch other fields itself. Example: an item keyed (5, A) calling Find(orm, 9, B) that
        /// misses ends up keyed (5, A) again. The restore runs only on a false return; if Select
        /// throws, the requested key stays on the item.
        /// </summary>
        public static Boolean Find(this SCEntitySessionExerciseField item, IOrm orm,
            Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId,
            Boolean mustBeFound, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            Int32 savedEntitySessionExerciseId;
            SCExerciseFieldType savedExerciseFieldId;
            // Save the key first, because SetKey below overwrites both key properties on the same
            // item.
            item.GetKey(out savedEntitySessionExerciseId, out savedExerciseFieldId);
            item.SetKey(entitySessionExerciseId, exerciseFieldId);
            if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
            item.SetKey(savedEntitySessionExerciseId, savedExerciseFieldId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find, awaiting SelectAsync; the key is
        /// restored only after the awaited result is false.
        /// </summary>
        public async static Task<Boolean> FindAsync(this SCEntitySessionExerciseField item,
            IOrm orm, Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId,
            Boolean mustBeFound, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            Int32 savedEntitySessionExerciseId;
            SCExerciseFieldType savedExerciseFieldId;
            item.GetKey(out savedEntitySessionExerciseId, out savedExerciseFieldId);
            item.SetKey(entitySessionExerciseId, exerciseFieldId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            item.SetKey(savedEntitySessionExerciseId, savedExerciseFieldId);
            return false;
        }

        public static Boolean Select(this SCEntitySessionExerciseField item, IOrm orm, Boolean mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<Boolean> SelectAsync(this SCEntitySessionExerciseField item, IOrm orm, Boolean mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads into the item's existing RecordData, addressed by whatever EntitySessionExerciseId
        /// and ExerciseFieldId it currently holds. The table is named by the literal string, and
        /// fieldIndexes are passed on after conversion to Int32 by CastFieldIndexToInt.
        /// </summary>
        public static Boolean Select(this SCEntitySessionExerciseField item, IOrm orm,
            Boolean mustBeFound, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound,
                @"SCEntitySessionExerciseField",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Boolean> SelectAsync(this SCEntitySessionExerciseField item, IOrm orm,
            Boolean mustBeFound, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound,
                @"SCEntitySessionExerciseField",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this SCEntitySessionExerciseField item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCEntitySessionExerciseField item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData with the index list converted as in Select; nothing is
        /// returned, unlike Update and InsertOrUpdate, which pass the ORM's Boolean through.
        /// </summary>
        public static void AddNew(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public async static Task AddNewAsync(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Boolean Update(this SCEntitySessionExerciseField item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<Boolean> UpdateAsync(this SCEntitySessionExerciseField item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Passes the ORM's Boolean result straight through; this layer adds no check of its own.
        /// </summary>
        public static Boolean Update(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Boolean> UpdateAsync(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Boolean InsertOrUpdate(this SCEntitySessionExerciseField item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<Boolean> InsertOrUpdateAsync(this SCEntitySessionExerciseField item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static Boolean InsertOrUpdate(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Boolean> InsertOrUpdateAsync(this SCEntitySessionExerciseField item, IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's RecordData with no field index list; mustSucceed is forwarded
        /// unchanged.
        /// </summary>
        public static Boolean Delete(this SCEntitySessionExerciseField item, IOrm orm, Boolean mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<Boolean> DeleteAsync(this SCEntitySessionExerciseField item, IOrm orm, Boolean mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone: a fresh item gets only the two key values set, every other field
        /// keeps the defaults of a new SCEntitySessionExerciseField, and the instance Delete does
        /// the rest.
        /// </summary>
        public static Boolean Delete(IOrm orm, Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId,
            Boolean mustSucceed)
        {
            var item = new SCEntitySessionExerciseField();
            item.SetKey(entitySessionExerciseId, exerciseFieldId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<Boolean> DeleteAsync(IOrm orm, Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId,
            Boolean mustSucceed)
        {
            var item = new SCEntitySessionExerciseField();
            item.SetKey(entitySessionExerciseId, exerciseFieldId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Writes both key parts; Find and the keyed Delete rely on this to point an item at one
        /// row.
        /// </summary>
        public static void SetKey(this SCEntitySessionExerciseField item, Int32 entitySessionExerciseId, SCExerciseFieldType exerciseFieldId)
        {
            item.EntitySessionExerciseId = entitySessionExerciseId;
            item.ExerciseFieldId = exerciseFieldId;
        }

        /// <summary>
        /// Reads both key parts through out parameters, which lets Find save the key before
        /// overwriting it.
        /// </summary>
        public static void GetKey(this SCEntitySessionExerciseField item, out Int32 entitySessionExerciseId, out SCExerciseFieldType exerciseFieldId)
        {
            entitySessionExerciseId = item.EntitySessionExerciseId;
            exerciseFieldId = item.ExerciseFieldId;
        }

        /// <summary>
        /// Convenience overload with optional arguments: no index list, no condition, no ordering
        /// and a topLimitCount of -1 are forwarded to the full FindAll, with distinct fixed to
        /// false.
        /// </summary>
        public static SCEntitySessionExerciseField[] FindAll(IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes = null, String sqlCondition = null,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes,
                sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync overload, these parameters have no defaults, so callers pass all four
        /// explicitly; distinct is fixed to false.
        /// </summary>
        public static Task<SCEntitySessionExerciseField[]> FindAllAsync(IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes, String sqlCondition,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes,
                sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows described by SCEntitySessionExerciseFieldMetadata.Invariant. Selected and
        /// ordering field indexes go over as Int32, while sqlCondition, topLimitCount and distinct
        /// go over unchanged. Each returned record is then wrapped in a new
        /// SCEntitySessionExerciseField via Create.
        /// </summary>
        public static SCEntitySessionExerciseField[] FindAll(IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes, String sqlCondition,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            return orm.ReadAll(SCEntitySessionExerciseFieldMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount, distinct).ConvertAll(SCEntitySessionExerciseField.Create);
        }

        public async static Task<SCEntitySessionExerciseField[]> FindAllAsync(IOrm orm,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes, String sqlCondition,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
        {
            // The await is parenthesized so ConvertAll runs on the awaited result and not on the
            // Task.
            return (await orm.ReadAllAsync(SCEntitySessionExerciseFieldMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                topLimitCount, distinct)).ConvertAll(SCEntitySessionExerciseField.Create);
        }

        public static Int32 InsertAll(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<Int32> InsertAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Projects each item to its RecordData and inserts the batch; the Int32 returned is
        /// whatever the ORM reports.
        /// </summary>
        public static Int32 InsertAll(IOrm orm, IList<SCEntitySessionExerciseField> items,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Int32> InsertAllAsync(IOrm orm,
            IList<SCEntitySessionExerciseField> items, IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Int32 UpdateAll(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static Int32 UpdateAll(IOrm orm, IList<SCEntitySessionExerciseField> items,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Int32 InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static Int32 InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseField> items,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items,
            IEnumerable<SCEntitySessionExerciseFieldFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes have no field index overload; each item's RecordData is passed as is.
        /// </summary>
        public static Int32 DeleteAll(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<Int32> DeleteAllAsync(IOrm orm, IList<SCEntitySessionExerciseField> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Used as a method group by every NullableConvertAll call in this class. The ORM receives
        /// the enum's underlying numeric value, so changing the enum's numeric values changes which
        /// ints the ORM gets.
        /// </summary>
        private static Int32 CastFieldIndexToInt(SCEntitySessionExerciseFieldFieldIndex index)
        {
            return (Int32) index;
        }

        /// <summary>
        /// Method group for ConvertAll in the batch methods, turning each item into the RecordData
        /// the ORM works on.
        /// </summary>
        private static RecordData GetRecordData(SCEntitySessionExerciseField item)
        {
            return item.RecordData;
        }
    }
}
