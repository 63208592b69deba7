/*
 * Thin typed layer over the IOrm record store for AssessmentFieldPersonHistory rows, keyed by the
 * triple (AssessmentHistoryId, AssessmentId, Id). Instance extensions hand the item's RecordData
 * to the matching IOrm call. Static helpers do the same for whole lists or for a key alone. Every
 * optional list of AssessmentFieldPersonHistoryFieldIndex values goes through CastFieldIndexToInt
 * before it reaches the ORM, which takes plain int indexes. Find is the one method with its own
 * logic: it moves the item onto a new key, tries to load it, and puts the old key back when
 * nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    public static class AssessmentFieldPersonHistoryOrm
    {
        /// <summary>
        /// Passes null field indexes so the lookup is not narrowed to chosen fields; the actual
        /// work and the key-restore rule live in the full overload below.
        /// </summary>
        public static bool Find(this AssessmentFieldPersonHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound)
        {
            return Find(item, orm, assessmentHistoryId, assessmentId, id, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this AssessmentFieldPersonHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound)
        {
            return FindAsync(item, orm, assessmentHistoryId, assessmentId, id, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row with the given key into this same item. On a true result the item keeps
        /// the new key and holds the loaded values; on a false result its key is put back to what
        /// it was before the call.
        /// </summary>
        public static bool Find(this AssessmentFieldPersonHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            int savedAssessmentHistoryId;
            int savedAssessmentId;
            int savedId;
            // The current key is captured first because SetKey overwrites it, and Select reads the
            // key from the item's RecordData. Without the copy, a failed lookup would leave the
            // item pointing at a key that does not exist.
            item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId, out savedId);
            item.SetKey(assessmentHistoryId, assessmentId, id);
            // Restoring happens only when Select returns false. An exception from Select
            // propagates with the requested key still set on the item. Field values other than the
            // key are not saved or restored here.
            if(item.Select(orm, mustBeFound, fieldIndexes)) 
                return true;
            // Example: the item holds (1, 2, 3), and Find is called with (7, 8, 9) but no such row
            // is found. The key goes back to (1, 2, 3) and the method returns false.
            item.SetKey(savedAssessmentHistoryId, savedAssessmentId, savedId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore sequence as the synchronous Find. The restore runs
        /// after the awaited select completes, so callers must not touch the item's key until the
        /// task finishes.
        /// </summary>
        public static async Task<bool> FindAsync(this AssessmentFieldPersonHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            int savedAssessmentHistoryId;
            int savedAssessmentId;
            int savedId;
            item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId, out savedId);
            item.SetKey(assessmentHistoryId, assessmentId, id);
            if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedAssessmentHistoryId, savedAssessmentId, savedId);
            return false;
        }

        public static bool Select(this AssessmentFieldPersonHistory item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this AssessmentFieldPersonHistory item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Lets the ORM fill item.RecordData for the key already set on the item. The result and
        /// the effect of mustBeFound come straight from orm.Select.
        /// </summary>
        public static bool Select(this AssessmentFieldPersonHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            // The literal "AssessmentFieldPersonHistory" is handed to the ORM alongside the
            // record. The field index enum values are converted to ints here because the ORM
            // signature takes int indexes.
            return orm.Select(item.RecordData, mustBeFound, "AssessmentFieldPersonHistory", Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this AssessmentFieldPersonHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentFieldPersonHistory", Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the record to orm.Insert with the optional field index list converted to ints. Any
        /// keys or values the ORM writes back appear on the same RecordData the item exposes.
        /// </summary>
        public static void AddNew(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// The bool result is whatever orm.Update reports. This layer adds no check of its own on
        /// whether a row matched.
        /// </summary>
        public static bool Update(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldPersonHistory item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Delegates the choice between insert and update to the ORM. Nothing here decides which
        /// path is taken.
        /// </summary>
        public static bool InsertOrUpdate(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldPersonHistory item, IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by whatever key and data the item currently carries. mustSucceed is passed
        /// through unchanged, so its effect is defined by IOrm.Delete.
        /// </summary>
        public static bool Delete(this AssessmentFieldPersonHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this AssessmentFieldPersonHistory item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway item with only the three key properties set and deletes through it.
        /// Callers can remove a row without loading it first.
        /// </summary>
        public static bool Delete(IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustSucceed)
        {
            var item = new AssessmentFieldPersonHistory {AssessmentHistoryId = assessmentHistoryId, AssessmentId = assessmentId, Id = id};
            return item.Delete(orm, mustSucceed);
        }
        
        public static Task<bool> DeleteAsync(IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustSucceed)
        {
            var item = new AssessmentFieldPersonHistory {AssessmentHistoryId = assessmentHistoryId, AssessmentId = assessmentId, Id = id};
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Argument order is history id, assessment id, then id. It matches GetKey and the Find
        /// overloads, so swapping any two values targets a different row.
        /// </summary>
        public static void SetKey(this AssessmentFieldPersonHistory item, int assessmentHistoryId, int assessmentId, int id)
        {
            item.AssessmentHistoryId = assessmentHistoryId;
            item.AssessmentId = assessmentId;
            item.Id = id;
        }

        /// <summary>
        /// Counterpart of SetKey, used by Find to take a snapshot of the key before changing it.
        /// </summary>
        public static void GetKey(this AssessmentFieldPersonHistory item, out int assessmentHistoryId, out int assessmentId, out int id)
        {
            assessmentHistoryId = item.AssessmentHistoryId;
            assessmentId = item.AssessmentId;
            id = item.Id;
        }

        /// <summary>
        /// Defaults read every matching row with no condition, ordering or limit request. -1 is the
        /// value passed for topLimitCount when no limit is given, and distinct is fixed to false.
        /// </summary>
        public static AssessmentFieldPersonHistory[] FindAll(IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, 
            IEnumerable<AssessmentFieldPersonHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous overload this one has no default arguments, so every parameter
        /// must be supplied. distinct is still forced to false.
        /// </summary>
        public static Task<AssessmentFieldPersonHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<AssessmentFieldPersonHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static AssessmentFieldPersonHistory[] FindAll(IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<AssessmentFieldPersonHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads through AssessmentFieldPersonHistoryMetadata.Invariant rather than through an
            // item. Both the selected fields and the ORDER BY fields are converted from enum
            // values to ints. sqlCondition is handed over as raw text.
            var selectedRecords = orm.ReadAll(AssessmentFieldPersonHistoryMetadata.Invariant, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, 
                                                                                                          CastFieldIndexToInt),
                                              sqlCondition, 
                                              Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(orderByFieldIndexes, 
                                                                                                                        CastFieldIndexToInt), 
                                              topLimitCount, distinct);
            // Each RecordData the ORM returns is wrapped into a new AssessmentFieldPersonHistory
            // by Create. The array keeps the order in which the ORM returned the records.
            return Utilities.ConvertAll<RecordData, AssessmentFieldPersonHistory>(selectedRecords, AssessmentFieldPersonHistory.Create);
        }

        public static async Task<AssessmentFieldPersonHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<AssessmentFieldPersonHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var selectedRecords = await orm.ReadAllAsync(AssessmentFieldPersonHistoryMetadata.Invariant, 
                                                         Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, 
                                                                                                                            CastFieldIndexToInt),
                                                         sqlCondition, 
                                                         Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(orderByFieldIndexes, 
                                                                                                                            CastFieldIndexToInt), 
                                                         topLimitCount, distinct);
            return Utilities.ConvertAll<RecordData, AssessmentFieldPersonHistory>(selectedRecords, AssessmentFieldPersonHistory.Create);
        }

        public static int InsertAll(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// The items are first turned into their RecordData objects through GetRecordData, so the
        /// ORM works on the same record instances the items hold. The int result is whatever
        /// orm.InsertAll returns.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.InsertAll(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.InsertAllAsync(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same list-to-RecordData conversion as InsertAll, followed by a single orm.UpdateAll call
        /// covering the whole batch.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.UpdateAll(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.UpdateAllAsync(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.InsertOrUpdateAll(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items, IEnumerable<AssessmentFieldPersonHistoryFieldIndex> fieldIndexes)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.InsertOrUpdateAllAsync(itemsRecordData, Utilities.NullableConvertAll<AssessmentFieldPersonHistoryFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Unlike the other batch helpers, this one takes no field index list. Rows are identified
        /// only by the data in each item's RecordData.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.DeleteAll(itemsRecordData);
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<AssessmentFieldPersonHistory> items)
        {
            var itemsRecordData = Utilities.ConvertAll<AssessmentFieldPersonHistory, RecordData>(items, GetRecordData);
            return orm.DeleteAllAsync(itemsRecordData);
        }

        /// <summary>
        /// The ORM API takes int indexes. This returns the enum member's numeric value, and it
        /// serves as the converter for every field index and order-by list in this class.
        /// </summary>
        private static int CastFieldIndexToInt(AssessmentFieldPersonHistoryFieldIndex index)
        {
            return (int) index;
        }

        /// <summary>
        /// Used as the converter in the batch helpers to pull the RecordData out of each item.
        /// </summary>
        private static RecordData GetRecordData(AssessmentFieldPersonHistory item)
        {
            return item.RecordData;
        }
    }
}
