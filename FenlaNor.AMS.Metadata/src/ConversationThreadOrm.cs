/*
 * Extension and static methods run create, read, update and delete operations for
 * ConversationThread objects through an IOrm, each one handing the item's RecordData to the
 * matching ORM call. Every short overload forwards null as the field list to a full overload,
 * which converts the enum field list to ints with CastFieldIndexToInt before calling the ORM. Find
 * and FindAsync move the item's key through GetKey and SetKey around a select, and Delete by id
 * builds a new item keyed the same way. The batch methods reduce a list of items to RecordData
 * with GetRecordData, while FindAll goes the other way and wraps returned RecordData through
 * ConversationThread.Create.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Holds no fields of its own, so calls carry no state between them beyond what the item passed
    /// in and the ORM hold.
    /// </summary>
    public static class ConversationThreadOrm
    {
        #region Select

        /// <summary>
        /// Overload with no field list. It forwards null in place of one.
        /// </summary>
        public static bool Find(this ConversationThread item, IOrm orm, int id, bool mustBeFound = false)
        {
            // mustBeFound defaults to false on this overload, while the matching FindAsync has no
            // default, so async callers must always pass it.
            return Find(item, orm, id, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this ConversationThread item, IOrm orm, int id, bool mustBeFound)
        {
            return FindAsync(item, orm, id, mustBeFound, null);
        }

        /// <summary>
        /// Points the item at id before selecting. If nothing is found, the previous key is put
        /// back, so a failed lookup leaves the item's key as it was. If Select throws, the key
        /// stays set to id.
        /// </summary>
        public static bool Find(this ConversationThread item, IOrm orm, int id, bool mustBeFound, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // The current key is read before SetKey overwrites it, because it is needed for the
            // restore on a miss.
            int originalKey;
            item.GetKey(out originalKey);
            item.SetKey(id);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Example: an item with Id 7 looked up with id 12 that the select reports as not found
            // gets Id 7 back, and the method returns false.
            item.SetKey(originalKey);
            return false;
        }

        /// <summary>
        /// Same key handling as Find. The original key is restored only after the awaited select
        /// returns false.
        /// </summary>
        public static async Task<bool> FindAsync(this ConversationThread item, IOrm orm, int id, bool mustBeFound, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            int originalKey;
            item.GetKey(out originalKey);
            item.SetKey(id);
            // The await sits inside the if, so the restore below runs only after the select has
            // completed, never while it is still in flight.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(originalKey);
            return false;
        }

        public static bool Select(this ConversationThread item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this ConversationThread item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The ORM receives the enum values as plain ints. Each enum value is therefore used as the
        /// field position.
        /// </summary>
        public static bool Select(this ConversationThread item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // Select takes no id, so the row it reads is identified by what item.RecordData
            // already holds; Find sets the key through SetKey before calling it.
            return orm.Select(item.RecordData, mustBeFound, "ConversationThread",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this ConversationThread item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // This wrapper returns the ORM's task directly, so the field-list conversion runs
            // before that task exists, and an exception from it is thrown at the call rather than
            // stored in the returned task.
            return orm.SelectAsync(item.RecordData, mustBeFound, "ConversationThread",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Add

        public static void AddNew(this ConversationThread item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this ConversationThread item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// The enum list is converted to ints before the insert.
        /// </summary>
        public static void AddNew(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            // Any value orm.Insert might return is not passed on; the method gives the caller no
            // result.
            orm.Insert(item.RecordData, fieldIndexesAsInt);
        }

        public static async Task AddNewAsync(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // Because this method is async, unlike most sibling wrappers, an exception from the
            // conversion is captured in the returned task instead of being thrown at the call.
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            await orm.InsertAsync(item.RecordData, fieldIndexesAsInt);
        }

        #endregion

        #region Update

        public static bool Update(this ConversationThread item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this ConversationThread item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// The return value is whatever orm.Update reports for this record.
        /// </summary>
        public static bool Update(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            return orm.Update(item.RecordData, fieldIndexesAsInt);
        }

        public static Task<bool> UpdateAsync(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            // Returns the ORM's task without awaiting it, so the wrapper adds no continuation of
            // its own.
            return orm.UpdateAsync(item.RecordData, fieldIndexesAsInt);
        }

        #endregion

        #region InsertOrUpdate

        public static bool InsertOrUpdate(this ConversationThread item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this ConversationThread item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Passes the record to the ORM's combined insert-or-update. The ORM decides which of the
        /// two happens.
        /// </summary>
        public static bool InsertOrUpdate(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            return orm.InsertOrUpdate(item.RecordData, fieldIndexesAsInt);
        }

        public static Task<bool> InsertOrUpdateAsync(this ConversationThread item, IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            var fieldIndexesAsInt = Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt);
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexesAsInt);
        }

        #endregion

        #region Delete

        public static bool Delete(this ConversationThread item, IOrm orm, bool mustSucceed)
        {
            // mustSucceed is passed straight through; how a failed delete is reported, with it set
            // or clear, is decided by orm.Delete.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this ConversationThread item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a fresh record with only the key set, so that the delete can run without loading
        /// the row first.
        /// </summary>
        public static bool Delete(IOrm orm, int id, bool mustSucceed)
        {
            var item = new ConversationThread();
            // Only Id is set through SetKey; every other field keeps whatever a new
            // ConversationThread starts with.
            item.SetKey(id);

            // This call resolves to the extension overload above, because its first argument is a
            // ConversationThread, not to this static overload.
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int id, bool mustSucceed)
        {
            var item = new ConversationThread();
            item.SetKey(id);

            return DeleteAsync(item, orm, mustSucceed);
        }

#endregion

        #region Key

        /// <summary>
        /// The key is written through the Id property. Find and Delete by id depend on this.
        /// </summary>
        public static void SetKey(this ConversationThread item, int id)
        {
            item.Id = id;
        }

        public static void GetKey(this ConversationThread item, out int id)
        {
            // The out parameter gives Find a copy of the int key to restore later; as an int it is
            // unaffected by the SetKey that follows.
            id = item.Id;
        }

        #endregion

        #region Multiple

        /// <summary>
        /// Same as the full overload with distinct set to false.
        /// </summary>
        public static ConversationThread[] FindAll(IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Example: FindAll(orm) with every default forwards null field and order-by lists, a
            // null condition and topLimitCount of -1 to the full overload.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous FindAll, this overload has no defaults, so all five arguments
        /// must be supplied.
        /// </summary>
        public static Task<ConversationThread[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// The field list and the order-by list are both converted from enum values to ints. Each
        /// returned RecordData is wrapped through ConversationThread.Create.
        /// </summary>
        public static ConversationThread[] FindAll(IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // ReadAll receives the table's invariant metadata, so the table name and field order
            // it works with come from ConversationThreadMetadata, while sqlCondition and
            // topLimitCount reach it unchanged.
            var recordData = orm.ReadAll(ConversationThreadMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount,
                distinct);
            return Utilities.ConvertAll(recordData, ConversationThread.Create);
        }

        public static async Task<ConversationThread[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Awaited so that the conversion to ConversationThread objects below runs only on the
            // completed result.
            var recordData = await orm.ReadAllAsync(ConversationThreadMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                topLimitCount,
                distinct);
            return Utilities.ConvertAll(recordData, ConversationThread.Create);
        }

        public static int InsertAll(IOrm orm, IList<ConversationThread> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThread> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Every item is reduced to its RecordData first. The return value is the count the ORM
        /// reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // The ORM sees only the RecordData of each item, not the ConversationThread wrappers
            // themselves.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<ConversationThread> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThread> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // Same shape as InsertAll: items become RecordData, the optional field list becomes
            // ints, and the count returned is the ORM's.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThread> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThread> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            // Same conversion as InsertAll and UpdateAll; whether each record is inserted or
            // updated is left to orm.InsertOrUpdateAll.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThread> items, IEnumerable<ConversationThreadFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// No field list here. Only the records' data is handed to the ORM.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ConversationThread> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<ConversationThread> items)
        {
            // Like the other non-async batch wrappers, the RecordData conversion happens before
            // the ORM's task is created and returned.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region Local

        /// <summary>
        /// Relies on each enum value equalling the field's position in
        /// ConversationThreadMetadata.GetFields.
        /// </summary>
        private static int CastFieldIndexToInt(ConversationThreadFieldIndex index)
        {
            // Example: fldAttachedFileId sits at position 19 in GetFields, so that correspondence
            // requires its enum value to cast to 19 here, the same position GetForeignKeys uses
            // for its foreign key.
            return (int)index;
        }

        private static RecordData GetRecordData(ConversationThread item)
        {
            // Passed as the converter to Utilities.ConvertAll in the batch methods, so each item
            // is represented by its RecordData.
            return item.RecordData;
        }

#endregion
    }
}
