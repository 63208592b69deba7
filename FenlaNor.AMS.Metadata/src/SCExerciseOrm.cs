/*
 * Adds database operations to SCExercise records and to lists of them by forwarding every call to
 * an IOrm. Single-record operations hand over the record's RecordData. Batch operations first map
 * each item to its RecordData with GetRecordData. FindAll goes the other way: it turns each row
 * read through the shared SCExerciseMetadata.Invariant into a record with SCExercise.Create. Typed
 * field lists, whether columns to use or columns to order by, become int sequences through
 * CastFieldIndexToInt, and the shorter overloads pass null for them. The record's identity is the
 * single int ExerciseId, reached through SetKey and GetKey, and Find depends on setting it before
 * selecting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseOrm" />
    public static class SCExerciseOrm
    {
        /// <inheritdoc cref="SCExerciseOrmTrait.Find"       select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Find/*' />
        public static bool Find(this SCExercise item, IOrm orm, int exerciseId, bool mustBeFound)
        {
            // Passes null as the field list, the same default every shorter overload in this class
            // fills in.
            return item.Find(orm, exerciseId, mustBeFound, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.FindAsync" select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAsync/*' />
        public static Task<bool> FindAsync(this SCExercise item, IOrm orm, int exerciseId, bool mustBeFound)
        {
            // Async twin of the overload above; it returns the inner task without awaiting, so no
            // extra state machine is created.
            return item.FindAsync(orm, exerciseId, mustBeFound, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Find"       select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Find/*' />
        public static bool Find(this SCExercise item, IOrm orm, int exerciseId, bool mustBeFound, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Holds the current key so a failed lookup can put it back.
            int savedExerciseId;
            // Example: an item holding ExerciseId 7 asked to find 12 ends with key 7 if Select
            // returns false, and with key 12 if it returns true.
            item.GetKey(out savedExerciseId);
            // Must precede Select, which is handed this same item, so the lookup runs with the key
            // set here rather than the old one.
            item.SetKey(exerciseId);
            // mustBeFound is passed through untouched; only a false return reaches the restore
            // branch below.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // Puts the saved key back so a missed lookup does not leave the item holding an id
                // for which Select returned false.
                item.SetKey(savedExerciseId);
                return false;
            }
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.FindAsync" select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAsync/*' />
        public static async Task<bool> FindAsync(this SCExercise item, IOrm orm, int exerciseId, bool mustBeFound, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Same save, set, select and restore sequence as the synchronous Find.
            int savedExerciseId;
            item.GetKey(out savedExerciseId);
            item.SetKey(exerciseId);
            // This method has to be async and await, unlike the pass-through async methods,
            // because the restore depends on the result.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedExerciseId);
                return false;
            }
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Select"     select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Select/*' />
        public static bool Select(this SCExercise item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.SelectAsync" select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/SelectAsync/*' />
        public static Task<bool> SelectAsync(this SCExercise item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Select"     select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Select/*' />
        public static bool Select(this SCExercise item, IOrm orm, bool mustBeFound, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Forwards the record data, the flag, the literal entity name "SCExercise" and the
            // converted field list in that order; the literal is fixed text and does not follow
            // the class name if the class is renamed.
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "SCExercise",
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.SelectAsync" select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/SelectAsync/*' />
        public static Task<bool> SelectAsync(this SCExercise item, IOrm orm, bool mustBeFound, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Not marked async, so an exception from the field-list conversion is thrown straight
            // to the caller instead of being stored in the returned task.
            return orm.SelectAsync(
                item.RecordData,
                mustBeFound,
                "SCExercise",
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.AddNew"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/AddNew/*' />
        public static void AddNew(this SCExercise item, IOrm orm)
        {
            // The short overloads here and below pass null as the field list and leave everything
            // else to the full overload.
            item.AddNew(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.AddNewAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/AddNewAsync/*' />
        public static Task AddNewAsync(this SCExercise item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.AddNew"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/AddNew/*' />
        public static void AddNew(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // AddNew is void, so nothing Insert may return is passed back to the caller.
            orm.Insert(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.AddNewAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/AddNewAsync/*' />
        public static async Task AddNewAsync(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Unlike the other async forwarders this one awaits, so an exception from the
            // conversion is stored in the returned task rather than thrown at the call.
            await orm.InsertAsync(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Update"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Update/*' />
        public static bool Update(this SCExercise item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAsync/*' />
        public static Task<bool> UpdateAsync(this SCExercise item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Update"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Update/*' />
        public static bool Update(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Takes no id, so whatever key the item already holds in its RecordData is what the
            // orm receives; set it with SetKey or a prior Find. The orm's bool is returned
            // unchanged.
            return orm.Update(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAsync/*' />
        public static Task<bool> UpdateAsync(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Returns the orm's task directly; conversion exceptions surface synchronously, as in
            // SelectAsync.
            return orm.UpdateAsync(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdate"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdate/*' />
        public static bool InsertOrUpdate(this SCExercise item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAsync/*' />
        public static Task<bool> InsertOrUpdateAsync(this SCExercise item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdate"        select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdate/*' />
        public static bool InsertOrUpdate(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Same shape as Update; the choice between inserting and updating is left to the orm,
            // and nothing in this method decides it.
            return orm.InsertOrUpdate(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAsync"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAsync/*' />
        public static Task<bool> InsertOrUpdateAsync(this SCExercise item, IOrm orm, IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Delete"      select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Delete/*' />
        public static bool Delete(this SCExercise item, IOrm orm, bool mustSucceed)
        {
            // Takes no field list; the whole RecordData, key included, goes to the orm along with
            // mustSucceed.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.DeleteAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/DeleteAsync/*' />
        public static Task<bool> DeleteAsync(this SCExercise item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.Delete"      select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/Delete/*' />
        public static bool Delete(IOrm orm, int exerciseId, bool mustSucceed)
        {
            // Builds a fresh record only to carry the key, so deleting by id needs no prior read.
            var inst = new SCExercise();
            inst.SetKey(exerciseId);
            // Reuses the instance overload, so both delete paths end in orm.Delete with the same
            // mustSucceed flag.
            return inst.Delete(orm, mustSucceed);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.DeleteAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/DeleteAsync/*' />
        public static Task<bool> DeleteAsync(IOrm orm, int exerciseId, bool mustSucceed)
        {
            // Same as the synchronous by-id Delete; the temporary record is used only to carry the
            // key into DeleteAsync.
            var inst = new SCExercise();
            inst.SetKey(exerciseId);
            return inst.DeleteAsync(orm, mustSucceed);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.SetKey"      select="summary|param" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/SetKey/*' />
        public static void SetKey(this SCExercise item, int exerciseId)
        {
            // Find and the by-id deletes go through this method to point a record at another row.
            item.ExerciseId = exerciseId;
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.GetKey"      select="summary|param" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/GetKey/*' />
        public static void GetKey(this SCExercise item, out int exerciseId)
        {
            // Uses an out parameter in place of a return value; Find calls it to capture the key
            // before overwriting it.
            exerciseId = item.ExerciseId;
        }

        // static methods to perform database operations:

        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAll/*' />
        public static SCExercise[] FindAll(
            IOrm orm,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            // Fills distinct with false. Only this overload has optional parameters, so a call
            // such as FindAll(orm) binds here, with null lists, null condition and topLimitCount
            // of -1.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAllAsync/*' />
        public static Task<SCExercise[]> FindAllAsync(
            IOrm orm,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            // Unlike the synchronous overload, none of these parameters is optional, so callers
            // pass all five.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAll/*' />
        public static SCExercise[] FindAll(
            IOrm orm,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // Reads through the shared metadata because there is no record instance to take it
            // from. Both the column list and the order-by list go through the same cast,
            // sqlCondition and topLimitCount are passed on as given, and each returned RecordData
            // is wrapped by SCExercise.Create into a new record.
            return orm.ReadAll(
                SCExerciseMetadata.Invariant,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt),
                sqlCondition,
                orderByFieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt),
                topLimitCount,
                distinct)
                .ConvertAll<RecordData, SCExercise>(SCExercise.Create);
        }

        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/FindAllAsync/*' />
        public static async Task<SCExercise[]> FindAllAsync(
            IOrm orm,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // The parentheses around the await are required: without them ConvertAll would bind to
            // the task itself rather than to the rows it yields.
            return (await orm.ReadAllAsync(
                SCExerciseMetadata.Invariant,
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt),
                sqlCondition,
                orderByFieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt),
                topLimitCount,
                distinct))
                .ConvertAll<RecordData, SCExercise>(SCExercise.Create);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertAll/*' />
        public static int InsertAll(
            IOrm orm,
            IList<SCExercise> items)
        {
            // Passes null as the field list, the same default the single-record methods use.
            return InsertAll(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertAllAsync/*' />
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<SCExercise> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertAll/*' />
        public static int InsertAll(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Maps each item to its RecordData first, because the orm works on record data rather
            // than SCExercise. The int the orm returns is passed back unchanged.
            return orm.InsertAll(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertAllAsync/*' />
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Returned without awaiting, so a failure while mapping items or fields is thrown
            // synchronously rather than through the task.
            return orm.InsertAllAsync(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAll/*' />
        public static int UpdateAll(
            IOrm orm,
            IList<SCExercise> items)
        {
            return UpdateAll(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAllAsync/*' />
        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<SCExercise> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAll/*' />
        public static int UpdateAll(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Same mapping as InsertAll; each item must already hold its key, since no ids are
            // passed separately.
            return orm.UpdateAll(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.UpdateAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/UpdateAllAsync/*' />
        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Async counterpart of UpdateAll; it returns the orm's task directly.
            return orm.UpdateAllAsync(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAll/*' />
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<SCExercise> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAllAsync/*' />
        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<SCExercise> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAll/*' />
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            // Like the single-record InsertOrUpdate, the insert-or-update decision for each item
            // is left to the orm.
            return orm.InsertOrUpdateAll(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.InsertOrUpdateAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/InsertOrUpdateAllAsync/*' />
        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<SCExercise> items,
            IEnumerable<SCExerciseFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                items.ConvertAll<SCExercise, RecordData>(GetRecordData),
                fieldIndexes.NullableConvertAll<SCExerciseFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.DeleteAll"    select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/DeleteAll/*' />
        public static int DeleteAll(
            IOrm orm,
            IList<SCExercise> items)
        {
            // Takes no field list, matching the single-record Delete; the orm's int result is
            // passed back unchanged.
            return orm.DeleteAll(items.ConvertAll<SCExercise, RecordData>(GetRecordData));
        }

        /// <inheritdoc cref="SCExerciseOrmTrait.DeleteAllAsync"  select="summary|param|returns|seealso" />
        /// <include file='SCExerciseOrm.doc.xml' path='doc/SCExercise/DeleteAllAsync/*' />
        public static Task<int> DeleteAllAsync(
            IOrm orm,
            IList<SCExercise> items)
        {
            // Returns the orm's task directly, so a mapping failure is thrown at the call.
            return orm.DeleteAllAsync(items.ConvertAll<SCExercise, RecordData>(GetRecordData));
        }

        /// <summary>
        /// Used as a method group with NullableConvertAll in every field-list conversion in this
        /// class.
        /// </summary>
        private static int CastFieldIndexToInt(SCExerciseFieldIndex index)
        {
            // The int sent to the orm is the enum member's underlying value, so renumbering
            // SCExerciseFieldIndex changes the ints every call here sends.
            return (int)index;
        }

        /// <summary>
        /// Method group for the batch methods' ConvertAll, turning the SCExercise items into the
        /// RecordData items the orm accepts.
        /// </summary>
        private static RecordData GetRecordData(SCExercise item)
        {
            return item.RecordData;
        }

    }
}
