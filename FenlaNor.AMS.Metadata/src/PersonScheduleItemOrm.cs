/*
 * Runs PersonScheduleItem records through an IOrm: single-record find, select, insert, update,
 * insert-or-update and delete, plus bulk read and write over lists. Every call hands the orm the
 * item's RecordData rather than the item itself. Any PersonScheduleItemFieldIndex sequence is
 * first turned into ints through CastFieldIndexToInt. Each operation has a short overload that
 * passes null for the field list and a full overload that does the work, in matching sync and
 * Task-returning forms. Find alone keeps state of its own: it moves the key before selecting and
 * moves it back on a miss.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class PersonScheduleItemOrm
    {
        /// <summary>
        /// Short form of Find: passes null as fieldIndexes to the full overload, which hands it on
        /// to Select.
        /// </summary>
        public static bool Find(this PersonScheduleItem item, IOrm orm, int personScheduleItemId, bool mustBeFound)
        {
            return Find(item, orm, personScheduleItemId, mustBeFound, null);
        }
        
        public static System.Threading.Tasks.Task<bool> FindAsync(this PersonScheduleItem item, IOrm orm, int personScheduleItemId, bool mustBeFound)
        {
            return FindAsync(item, orm, personScheduleItemId, mustBeFound, null);
        }
        
        /// <summary>
        /// Loads the record whose key is personScheduleItemId into this item. The current key is
        /// read first so it can be put back if Select returns false. Example: an item holding key 7
        /// that is asked to find 12 tries 12, and on a miss holds 7 again. Only the key is
        /// restored, and whatever Select may have changed in RecordData stays as it is. A throw
        /// from Select skips the restore, because there is no try/finally.
        /// </summary>
        public static bool Find(this PersonScheduleItem item, IOrm orm, int personScheduleItemId, bool mustBeFound, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            int savedPersonScheduleItemId;
            GetKey(item, out savedPersonScheduleItemId);
            // The new key has to be on the item before Select runs, since Select receives nothing
            // but the item's RecordData.
            SetKey(item, personScheduleItemId);
            
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;
            
            SetKey(item, savedPersonScheduleItemId);
            return false;
        }
        
        /// <summary>
        /// Same save, set, select and restore steps as Find; on a miss the old key goes back after
        /// the awaited select completes.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this PersonScheduleItem item, IOrm orm, int personScheduleItemId, bool mustBeFound, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            int savedPersonScheduleItemId;
            GetKey(item, out savedPersonScheduleItemId);
            SetKey(item, personScheduleItemId);
            
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;
            
            SetKey(item, savedPersonScheduleItemId);
            return false;
        }
        
        public static bool Select(this PersonScheduleItem item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        
        public static System.Threading.Tasks.Task<bool> SelectAsync(this PersonScheduleItem item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }
        
        /// <summary>
        /// Selects using whatever key is already on the item. mustBeFound and the fixed record name
        /// "PersonScheduleItem" go to the orm untouched, and the bool returned is the orm's own.
        /// </summary>
        public static bool Select(this PersonScheduleItem item, IOrm orm, bool mustBeFound, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "PersonScheduleItem", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Task-returning twin of Select; it returns the orm's task directly instead of awaiting
        /// it.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this PersonScheduleItem item, IOrm orm, bool mustBeFound, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "PersonScheduleItem", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static void AddNew(this PersonScheduleItem item, IOrm orm)
        {
            AddNew(item, orm, null);
        }
        
        public static System.Threading.Tasks.Task AddNewAsync(this PersonScheduleItem item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }
        
        /// <summary>
        /// Inserts the item's RecordData. A given field list reaches the orm as the enums' integer
        /// values, not as enum members.
        /// </summary>
        public static void AddNew(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static async System.Threading.Tasks.Task AddNewAsync(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static bool Update(this PersonScheduleItem item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this PersonScheduleItem item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }
        
        /// <summary>
        /// Writes the item's RecordData back through the orm and returns the orm's result
        /// unchanged.
        /// </summary>
        public static bool Update(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static bool InsertOrUpdate(this PersonScheduleItem item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this PersonScheduleItem item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }
        
        /// <summary>
        /// Leaves to the orm the choice between insert and update for this record; the result is
        /// the orm's.
        /// </summary>
        public static bool InsertOrUpdate(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this PersonScheduleItem item, IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Takes no field list; only the record and mustSucceed are passed on.
        /// </summary>
        public static bool Delete(this PersonScheduleItem item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        
        public static System.Threading.Tasks.Task<bool> DeleteAsync(this PersonScheduleItem item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        
        /// <summary>
        /// Deletes by key alone: a new PersonScheduleItem gets only its key set, so its other
        /// fields hold whatever a new item starts with, and that record is handed to the orm.
        /// </summary>
        public static bool Delete(IOrm orm, int personScheduleItemId, bool mustSucceed)
        {
            var item = new PersonScheduleItem();
            SetKey(item, personScheduleItemId);
            return Delete(item, orm, mustSucceed);
        }
        
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int personScheduleItemId, bool mustSucceed)
        {
            var item = new PersonScheduleItem();
            SetKey(item, personScheduleItemId);
            return DeleteAsync(item, orm, mustSucceed);
        }
        
        /// <summary>
        /// Find and the keyed Delete set the key through this method rather than through the
        /// property directly.
        /// </summary>
        public static void SetKey(this PersonScheduleItem item, int personScheduleItemId)
        {
            item.PersonScheduleItemId = personScheduleItemId;
        }
        
        /// <summary>
        /// Used by Find to remember the key before it is overwritten.
        /// </summary>
        public static void GetKey(this PersonScheduleItem item, out int personScheduleItemId)
        {
            personScheduleItemId = item.PersonScheduleItemId;
        }
        
        /// <summary>
        /// Lets callers pass only orm: the lists and sqlCondition default to null and topLimitCount
        /// to -1, all passed on as they are, with distinct fixed to false. The async counterpart
        /// below has no defaults, so its callers must give all four arguments.
        /// </summary>
        public static PersonScheduleItem[] FindAll(IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        public static System.Threading.Tasks.Task<PersonScheduleItem[]> FindAllAsync(IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Asks the orm for raw records laid out by PersonScheduleItemMetadata.Invariant. The
        /// select and order-by lists are converted to ints, and sqlCondition is passed through as
        /// text. Each returned record is then wrapped in a PersonScheduleItem via Create, giving an
        /// array.
        /// </summary>
        public static PersonScheduleItem[] FindAll(IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return
                Utilities.ConvertAll(
                    orm.ReadAll(
                        PersonScheduleItemMetadata.Invariant,
                        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                        sqlCondition,
                        Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                        topLimitCount,
                        distinct),
                    PersonScheduleItem.Create);
        }
        
        /// <summary>
        /// Awaits the read first, so the wrapping runs on the finished result.
        /// </summary>
        public static async System.Threading.Tasks.Task<PersonScheduleItem[]> FindAllAsync(IOrm orm, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonScheduleItemFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return
                Utilities.ConvertAll(
                    await orm.ReadAllAsync(
                        PersonScheduleItemMetadata.Invariant,
                        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                        sqlCondition,
                        Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                        topLimitCount,
                        distinct),
                    PersonScheduleItem.Create);
        }
        
        public static int InsertAll(IOrm orm, IList<PersonScheduleItem> items)
        {
            return InsertAll(orm, items, null);
        }
        
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<PersonScheduleItem> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Unwraps each item to its RecordData with GetRecordData before making one bulk call; the
        /// int returned is the orm's.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static int UpdateAll(IOrm orm, IList<PersonScheduleItem> items)
        {
            return UpdateAll(orm, items, null);
        }
        
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<PersonScheduleItem> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Same unwrapping as InsertAll, sent to the orm's bulk update.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonScheduleItem> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonScheduleItem> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Same unwrapping, sent to the orm's bulk insert-or-update.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonScheduleItem> items, IEnumerable<PersonScheduleItemFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Bulk delete takes no field list, only the unwrapped records.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<PersonScheduleItem> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }
        
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<PersonScheduleItem> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }
        
        /// <summary>
        /// Converter for every field-index list here: it returns the enum member's integer value
        /// unchanged, so a member whose value is 3 reaches the orm as 3.
        /// </summary>
        private static int CastFieldIndexToInt(PersonScheduleItemFieldIndex index)
        {
            return (int) index;
        }
        
        /// <summary>
        /// Converter used by the bulk methods so the orm is given records rather than wrapper
        /// objects.
        /// </summary>
        private static RecordData GetRecordData(PersonScheduleItem item)
        {
            return item.RecordData;
        }
    }
}
