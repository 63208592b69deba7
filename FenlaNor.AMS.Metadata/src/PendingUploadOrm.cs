/*
 * Extension and static methods that map PendingUpload objects onto an IOrm, with a sync and an
 * async form of each operation. The single-item methods hand the item's RecordData to the matching
 * orm call. Every field-index list is turned into ints through CastFieldIndexToInt before the orm
 * sees it, and the shorter overloads only forward null for that list. Find relies on GetKey and
 * SetKey to swap the key in before Select. FindAll and the batch methods convert between
 * PendingUpload arrays or lists and RecordData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {

    public static class PendingUploadOrm {

        #region Find

        /// <summary>
        /// Passes null for fieldIndexes. Apart from that it behaves like the overload that takes a
        /// field list.
        /// </summary>
        public static bool Find(this PendingUpload item, IOrm orm, int pendingUploadId, bool mustBeFound) {
            return Find(item, orm, pendingUploadId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this PendingUpload item, IOrm orm, int pendingUploadId, bool mustBeFound) {
            return FindAsync(item, orm, pendingUploadId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record with id pendingUploadId into item. The old key is read first so that a
        /// miss leaves item keyed as before. For example, with item keyed 7 and a lookup of 12 that
        /// returns false, item ends keyed 7 again; on success it stays keyed 12. The restore runs
        /// only when Select returns false, so an exception thrown from Select leaves the new key in
        /// place.
        /// </summary>
        public static bool Find(this PendingUpload item, IOrm orm, int pendingUploadId, bool mustBeFound, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            int savedPendingUploadId;
            item.GetKey(out savedPendingUploadId);
            item.SetKey(pendingUploadId);
            if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
            item.SetKey(savedPendingUploadId);
            return false;
        }

        /// <summary>
        /// Uses the same key swap as Find. SelectAsync is awaited before deciding whether to
        /// restore the saved key.
        /// </summary>
        public static async Task<bool> FindAsync(this PendingUpload item, IOrm orm, int pendingUploadId, bool mustBeFound, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            int savedPendingUploadId;
            item.GetKey(out savedPendingUploadId);
            item.SetKey(pendingUploadId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            item.SetKey(savedPendingUploadId);
            return false;
        }

        #endregion

        #region Select

        public static bool Select(this PendingUpload item, IOrm orm, bool mustBeFound) {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this PendingUpload item, IOrm orm, bool mustBeFound) {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select works on whatever key item already holds, so callers must set it first, as Find
        /// does through SetKey. The table name passed to the orm is the literal "PendingUpload".
        /// </summary>
        public static bool Select(this PendingUpload item, IOrm orm, bool mustBeFound, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.Select(item.RecordData, mustBeFound, "PendingUpload", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this PendingUpload item, IOrm orm, bool mustBeFound, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PendingUpload", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region AddNew

        public static void AddNew(this PendingUpload item, IOrm orm) {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this PendingUpload item, IOrm orm) {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Returns nothing. Unlike Update and InsertOrUpdate, it gives the caller no bool from the
        /// orm.
        /// </summary>
        public static void AddNew(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region Update

        public static bool Update(this PendingUpload item, IOrm orm) {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this PendingUpload item, IOrm orm) {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the orm's bool unchanged. Each entry in fieldIndexes reaches the orm as its int
        /// value; for example, TaskId becomes 2.
        /// </summary>
        public static bool Update(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdate

        public static bool InsertOrUpdate(this PendingUpload item, IOrm orm) {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this PendingUpload item, IOrm orm) {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Passes the orm's bool straight back, as Update does. The field list goes through the
        /// same int conversion.
        /// </summary>
        public static bool InsertOrUpdate(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this PendingUpload item, IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region Delete

        /// <summary>
        /// Takes no field list. mustSucceed goes straight to the orm along with item's RecordData.
        /// </summary>
        public static bool Delete(this PendingUpload item, IOrm orm, bool mustSucceed) {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this PendingUpload item, IOrm orm, bool mustSucceed) {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id without loading the row first. A new PendingUpload gets only its key set,
        /// then the extension Delete sends its RecordData to the orm.
        /// </summary>
        public static bool Delete(IOrm orm, int pendingUploadId, bool mustSucceed) {
            var item = new PendingUpload();
            item.SetKey(pendingUploadId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int pendingUploadId, bool mustSucceed) {
            var item = new PendingUpload();
            item.SetKey(pendingUploadId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region FindAll

        /// <summary>
        /// The key is the single int field PendingUploadId. Find and the id-based Delete depend on
        /// these two methods to write and read it.
        /// </summary>
        public static void SetKey(this PendingUpload item, int pendingUploadId) {
            item.PendingUploadId = pendingUploadId;
        }

        public static void GetKey(this PendingUpload item, out int pendingUploadId) {
            pendingUploadId = item.PendingUploadId;
        }

        /// <summary>
        /// The optional arguments allow a call with all defaults: no field list, no condition, no
        /// ordering, topLimitCount of -1 and distinct false. The matching async overload declares
        /// no defaults, so its callers must pass all four arguments.
        /// </summary>
        public static PendingUpload[] FindAll(IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PendingUploadFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<PendingUpload[]> FindAllAsync(IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PendingUploadFieldIndex> orderByFieldIndexes, int topLimitCount) {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// ReadAll is given PendingUploadMetadata.Invariant, and each RecordData it returns is
        /// wrapped through PendingUpload.Create into the result array. sqlCondition is handed over
        /// as a plain string.
        /// </summary>
        public static PendingUpload[] FindAll(IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PendingUploadFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
            return orm.ReadAll(PendingUploadMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(PendingUpload.Create);
        }

        public static async Task<PendingUpload[]> FindAllAsync(IOrm orm, IEnumerable<PendingUploadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PendingUploadFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
            // The await is parenthesized so that ConvertAll runs on the completed array rather
            // than on the Task.
            return (await orm.ReadAllAsync(PendingUploadMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(PendingUpload.Create);
        }

        #endregion

        #region Batch Insert/Update... methods

        #region InsertAll

        public static int InsertAll(IOrm orm, IList<PendingUpload> items) {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PendingUpload> items) {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each item is replaced by its RecordData through GetRecordData. The int the orm returns
        /// is passed back as is.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region UpdateAll

        public static int UpdateAll(IOrm orm, IList<PendingUpload> items) {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<PendingUpload> items) {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Works like InsertAll, but the RecordData list goes to orm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateAll

        public static int InsertOrUpdateAll(IOrm orm, IList<PendingUpload> items) {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PendingUpload> items) {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Works like InsertAll, but the RecordData list goes to orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PendingUpload> items, IEnumerable<PendingUploadFieldIndex> fieldIndexes) {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region DeleteAll

        /// <summary>
        /// Takes no field list and returns the orm's int unchanged.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<PendingUpload> items) {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<PendingUpload> items) {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }
        
        #endregion

        /// <summary>
        /// Turns an enum member into the int the orm uses, which is its declared value; for
        /// example, ImageType is 6 and DateCreatedUTC is 8. Renumbering PendingUploadFieldIndex
        /// changes which column each call addresses.
        /// </summary>
        static int CastFieldIndexToInt(PendingUploadFieldIndex index) {
            return (int)index;
        }
        /// <summary>
        /// Serves as the method group the batch methods pass to ConvertAll, so that RecordData
        /// lists reach the orm.
        /// </summary>
        static RecordData GetRecordData(PendingUpload item) {
            return item.RecordData;
        }

        #endregion
    }

}
