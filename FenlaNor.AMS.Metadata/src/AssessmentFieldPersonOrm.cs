/*
 * Extension and static helpers give AssessmentFieldPerson its persistence operations by handing
 * the item's RecordData to an IOrm. Each operation comes in a synchronous and a Task-returning
 * form. The short overloads forward null for the field-index list, and false for distinct, so the
 * real work sits in the longest overload of each group. Field indexes arrive as
 * AssessmentFieldPersonFieldIndex values and reach the ORM as Int32 positions through
 * CastFieldIndexToInt. Find and the static Delete set the composite key through SetKey,
 * AssessmentId first, then Id, and the batch methods map each item to its RecordData with
 * GetRecordData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SysTask = System.Threading.Tasks.Task;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    #region Orm Methods

    public static class AssessmentFieldPersonOrm
    {
        // Find, Select
        public static bool Find(
            this AssessmentFieldPerson item,
            IOrm orm,
            int assessmentId,
            int id,
            bool mustBeFound)
        {
            // Passes a null field-index list; the six-argument Find below does the key save, swap,
            // select and restore.
            return item.Find(orm, assessmentId, id, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            int assessmentId,
            int id,
            bool mustBeFound)
        {
            return item.FindAsync(orm, assessmentId, id, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row keyed by (assessmentId, id) into item. The current key is saved first so
        /// that, when Select returns false, the item goes back to its former key instead of keeping
        /// a key whose row was not read. Example: item on (7, 3), Find(orm, 7, 9, false) with no
        /// row for (7, 9) returns false, and the item reads (7, 3) again.
        /// </summary>
        public static bool Find(
            this AssessmentFieldPerson item,
            IOrm orm,
            int assessmentId,
            int id,
            bool mustBeFound,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            int savedAssessmentId;
            int savedId;

            // GetKey must run before SetKey; in the other order the saved pair would already be
            // the new key and the restore would change nothing.
            item.GetKey(out savedAssessmentId, out savedId);
            item.SetKey(assessmentId, id);

            // Select works on item.RecordData, which now holds the new key. The restore runs only
            // on a false return, so an exception from Select leaves the new key on the item.
            if(item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedAssessmentId, savedId);
                return false;
            }
        }

        /// <summary>
        /// Same save, swap and restore as Find; the old key is put back only after SelectAsync has
        /// completed with false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            int assessmentId,
            int id,
            bool mustBeFound,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            int savedAssessmentId;
            int savedId;

            item.GetKey(out savedAssessmentId, out savedId);
            item.SetKey(assessmentId, id);

            if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedAssessmentId, savedId);
                return false;
            }
        }

        /// <summary>
        /// Reads by whatever key is already on the item; no key swap and no restore happen here.
        /// </summary>
        public static bool Select(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        public static bool Select(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // Here the table is named by the literal "AssessmentFieldPerson", while FindAll
            // identifies it through AssessmentFieldPersonMetadata.Invariant. The field list, null
            // when it comes from the short overloads, goes through NullableConvertAll with
            // CastFieldIndexToInt so the ORM gets Int32 positions.
            return orm.Select(item.RecordData, mustBeFound, "AssessmentFieldPerson", fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentFieldPerson", fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Insert
        public static void AddNew(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static SysTask AddNewAsync(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        public static void AddNew(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // No key handling happens here; the ORM receives the item's RecordData with whatever
            // key it already holds.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static async SysTask AddNewAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // Awaited rather than returned directly, unlike the other Task-returning wrappers; the
            // caller's task completes when InsertAsync does.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Update
        public static bool Update(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // The boolean comes straight from orm.Update; this wrapper adds no check of its own.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Insert Or Update
        public static bool InsertOrUpdate(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(
            this AssessmentFieldPerson item,
            IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // The boolean is orm.InsertOrUpdate's own result, passed back unchanged.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Delete
        public static bool Delete(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustSucceed)
        {
            // Delete takes no field list; the whole RecordData goes to the ORM and mustSucceed is
            // passed through unchanged.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(
            this AssessmentFieldPerson item,
            IOrm orm,
            bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row. A new item gets only AssessmentId and Id, its
        /// other fields stay as its constructor left them, and then the instance Delete above runs
        /// on it.
        /// </summary>
        public static bool Delete(IOrm orm, int assessmentId, int id, bool mustSucceed)
        {
            var item = new AssessmentFieldPerson();
            item.SetKey(assessmentId, id);
            return item.Delete(orm, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int assessmentId, int id, bool mustSucceed)
        {
            var item = new AssessmentFieldPerson();
            item.SetKey(assessmentId, id);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The pair order (assessmentId, id) is shared by SetKey, GetKey, Find and the static
        /// Delete; swapping the two arguments addresses a different key.
        /// </summary>
        public static void SetKey(
            this AssessmentFieldPerson item,
            int assessmentId,
            int id)
        {
            item.AssessmentId = assessmentId;
            item.Id = id;
        }

        /// <summary>
        /// Out parameters let Find capture both key parts in one call before SetKey overwrites
        /// them.
        /// </summary>
        public static void GetKey(
            this AssessmentFieldPerson item,
            out int assessmentId,
            out int id)
        {
            assessmentId = item.AssessmentId;
            id = item.Id;
        }

        /// <summary>
        /// Optional parameters let callers pass only what they need; distinct is fixed to false,
        /// and topLimitCount, whose default is -1, is forwarded unchanged.
        /// </summary>
        public static AssessmentFieldPerson[] FindAll(
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous overload, this one declares no default values, so callers must
        /// pass all five arguments.
        /// </summary>
        public static System.Threading.Tasks.Task<AssessmentFieldPerson[]> FindAllAsync(
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static AssessmentFieldPerson[] FindAll(
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            // Rows are read against AssessmentFieldPersonMetadata.Invariant. The selected fields
            // and the ordering fields go through the same enum-to-Int32 conversion, and
            // sqlCondition is passed on as given.
            var recordDataArray = orm.ReadAll(AssessmentFieldPersonMetadata.Invariant,
                fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt),
                sqlCondition, 
                orderByFieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt),
                topLimitCount, distinct);
            // Each RecordData the ORM returns is wrapped by AssessmentFieldPerson.Create to build
            // the result array.
            return recordDataArray.ConvertAll<RecordData, AssessmentFieldPerson>(AssessmentFieldPerson.Create);
        }

        public static async System.Threading.Tasks.Task<AssessmentFieldPerson[]> FindAllAsync(
            IOrm orm,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<AssessmentFieldPersonFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            var recordDataArray = await orm.ReadAllAsync(AssessmentFieldPersonMetadata.Invariant,
                fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt),
                sqlCondition,
                orderByFieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt),
                topLimitCount, distinct);
            // Conversion starts only after ReadAllAsync has completed and produced the array.
            return recordDataArray.ConvertAll<RecordData, AssessmentFieldPerson>(AssessmentFieldPerson.Create);
        }

        // Insert
        public static Int32 InsertAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<Int32> InsertAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static Int32 InsertAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // Each item is reduced to its RecordData with GetRecordData, and the Int32 from
            // orm.InsertAll is returned as is.
            return orm.InsertAll(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<Int32> InsertAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Update
        public static Int32 UpdateAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<Int32> UpdateAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static Int32 UpdateAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            // Same shape as InsertAll: items become RecordData, fields become Int32 positions, and
            // the ORM's Int32 is returned unchanged.
            return orm.UpdateAll(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<Int32> UpdateAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Insert Or Update
        public static Int32 InsertOrUpdateAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<Int32> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static Int32 InsertOrUpdateAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<Int32> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items,
            IEnumerable<AssessmentFieldPersonFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<AssessmentFieldPersonFieldIndex, Int32>(CastFieldIndexToInt));
        }

        // Delete
        public static Int32 DeleteAll(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            // DeleteAll has no field-list overload, matching the single-item Delete.
            return orm.DeleteAll(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData));
        }

        public static System.Threading.Tasks.Task<Int32> DeleteAllAsync(
            IOrm orm,
            IList<AssessmentFieldPerson> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll<AssessmentFieldPerson, RecordData>(GetRecordData));
        }

        // Private Code
        private static Int32 CastFieldIndexToInt(AssessmentFieldPersonFieldIndex index)
        {
            // A direct cast, so the Int32 the ORM receives is the enum member's underlying value.
            return (Int32)index;
        }

        private static RecordData GetRecordData(AssessmentFieldPerson item)
        {
            // Named method used as the converter in the batch methods' ConvertAll calls.
            return item.RecordData;
        }

        // End of Orm Class
    }

    #endregion
}
