/*
 * Gives ConversationLayout its database operations by forwarding each call to an IOrm.
 * Single-record methods pass the item's RecordData. Batch methods first map a list of items to
 * their RecordData. Any ConversationLayoutFieldIndex list is turned into ints with
 * Utilities.NullableConvertAll and CastFieldIndexToInt before it reaches the ORM. Almost every
 * operation comes as a synchronous and an asynchronous twin, and overloads without a field list
 * call the fuller overload with null. Apart from SetKey, Find and FindAsync are the only methods
 * here that change the item, swapping its Id in and back out around a Select.
 */
namespace FenlaNor.AMS.Metadata
{
    using System.Threading.Tasks;
    using System;
    using System.Collections.Generic;
    using DalneTor;
    using DalneTor.Core;
    using DalneTor.Metadata;
    using DalneTor.Utilities;
    public static class ConversationLayoutOrm
    {
        /// <summary>
        /// Convenience overload: calls the five-argument Find with a null field list, leaving the
        /// choice of columns to the ORM.
        /// </summary>
        public static bool Find(
            this ConversationLayout item,
            IOrm orm,
            int id,
            bool mustBeFound)
        {
            return item.Find(
                orm,
                id,
                mustBeFound,
                null);
        }
        /// <summary>
        /// Returns the Task from the five-argument FindAsync directly instead of awaiting it, so no
        /// extra async state machine is created.
        /// </summary>
        public static Task<bool> FindAsync(
            this ConversationLayout item,
            IOrm orm,
            int id,
            bool mustBeFound)
        {
            return item.FindAsync(
                orm,
                id,
                mustBeFound,
                null);
        }
        /// <summary>
        /// Saves the current Id, sets the requested one, and puts the saved Id back only when
        /// Select returns false. For example, an item with Id 7 calling Find(orm, 12, false) ends
        /// with Id 12 and returns true if the select succeeds; otherwise it ends with Id 7 again
        /// and returns false. There is no try/finally, so if Select throws instead of returning,
        /// the Id stays at the requested value.
        /// </summary>
        public static bool Find(
            this ConversationLayout item,
            IOrm orm,
            int id,
            bool mustBeFound,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            int initialId;
            item.GetKey(out initialId);
            item.SetKey(id);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(initialId);
            return false;
        }
        /// <summary>
        /// Uses the same swap-and-restore steps as Find. While the select is pending, the item
        /// already carries the requested id, so other code reading it before the await completes
        /// sees the new Id. This method has to be async because the key is restored only after the
        /// result arrives.
        /// </summary>
        public static async Task<bool> FindAsync(
            this ConversationLayout item,
            IOrm orm,
            int id,
            bool mustBeFound,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            int initialId;
            item.GetKey(out initialId);
            item.SetKey(id);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(initialId);
            return false;
        }
        /// <summary>
        /// Selects by whatever key the item already holds, so set it with SetKey first or call Find
        /// instead.
        /// </summary>
        public static bool Select(
            this ConversationLayout item,
            IOrm orm,
            bool mustBeFound)
        {
            return item.Select(
                orm,
                mustBeFound,
                null);
        }
        /// <summary>
        /// Async twin of the three-argument Select; it passes a null field list and returns the
        /// task unawaited.
        /// </summary>
        public static Task<bool> SelectAsync(
            this ConversationLayout item,
            IOrm orm,
            bool mustBeFound)
        {
            return item.SelectAsync(
                orm,
                mustBeFound,
                null);
        }
        /// <summary>
        /// The ORM gets the item's own RecordData and returns only a bool, so any loaded values can
        /// only come back through that RecordData. The fixed name "ConversationLayout" is passed
        /// only by this Select pair.
        /// </summary>
        public static bool Select(
            this ConversationLayout item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "ConversationLayout",
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Sends the same arguments as Select, including the fixed name, and returns the ORM's task
        /// without awaiting it.
        /// </summary>
        public static Task<bool> SelectAsync(
            this ConversationLayout item,
            IOrm orm,
            bool mustBeFound,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(
                item.RecordData,
                mustBeFound,
                "ConversationLayout",
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Inserts with a null field list, leaving the column choice to the ORM.
        /// </summary>
        public static void AddNew(
            this ConversationLayout item,
            IOrm orm)
        {
            item.AddNew(
                orm,
                null);
        }
        /// <summary>
        /// Async twin that returns the four-argument AddNewAsync task directly.
        /// </summary>
        public static Task AddNewAsync(
            this ConversationLayout item,
            IOrm orm)
        {
            return item.AddNewAsync(
                orm,
                null);
        }
        /// <summary>
        /// Returns nothing, so the caller learns of failure only through whatever the ORM does
        /// inside Insert.
        /// </summary>
        public static void AddNew(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            orm.Insert(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Declared async and awaits the ORM call, unlike most async twins here, which return the
        /// ORM task directly.
        /// </summary>
        public static async Task AddNewAsync(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Updates with a null field list and returns the ORM's bool as it is.
        /// </summary>
        public static bool Update(
            this ConversationLayout item,
            IOrm orm)
        {
            return item.Update(
                orm,
                null);
        }
        /// <summary>
        /// Async twin that passes null for the field list and returns the task unawaited.
        /// </summary>
        public static Task<bool> UpdateAsync(
            this ConversationLayout item,
            IOrm orm)
        {
            return item.UpdateAsync(
                orm,
                null);
        }
        /// <summary>
        /// Only the optional field list is converted; the row to update is identified from the
        /// item's RecordData by the ORM.
        /// </summary>
        public static bool Update(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.Update(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Same arguments as Update, with the ORM task returned unawaited.
        /// </summary>
        public static Task<bool> UpdateAsync(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Passes a null field list to the fuller overload.
        /// </summary>
        public static bool InsertOrUpdate(
            this ConversationLayout item,
            IOrm orm)
        {
            return item.InsertOrUpdate(
                orm,
                null);
        }
        /// <summary>
        /// Async twin with a null field list.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(
            this ConversationLayout item,
            IOrm orm)
        {
            return item.InsertOrUpdateAsync(
                orm,
                null);
        }
        /// <summary>
        /// Whether this inserts or updates is decided entirely inside orm.InsertOrUpdate from the
        /// RecordData. This class makes no key check of its own first.
        /// </summary>
        public static bool InsertOrUpdate(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Same forwarding as InsertOrUpdate, returning the ORM task.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(
            this ConversationLayout item,
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Delete takes no field list. mustSucceed goes straight to the ORM, which decides what
        /// happens when nothing is deleted.
        /// </summary>
        public static bool Delete(
            this ConversationLayout item,
            IOrm orm,
            bool mustSucceed)
        {
            return orm.Delete(
                item.RecordData,
                mustSucceed);
        }
        /// <summary>
        /// Async twin of Delete that returns the ORM task unawaited.
        /// </summary>
        public static Task<bool> DeleteAsync(
            this ConversationLayout item,
            IOrm orm,
            bool mustSucceed)
        {
            return orm.DeleteAsync(
                item.RecordData,
                mustSucceed);
        }
        /// <summary>
        /// Deletes by key without loading the row first. A new ConversationLayout gets only its Id
        /// set, and its RecordData then goes through the instance Delete above.
        /// </summary>
        public static bool Delete(
            IOrm orm,
            int id,
            bool mustSucceed)
        {
            var record = new ConversationLayout();
            record.SetKey(id);
            return Delete(record, orm, mustSucceed);
        }
        /// <summary>
        /// Same throwaway-record approach as the id-based Delete, routed through DeleteAsync.
        /// </summary>
        public static Task<bool> DeleteAsync(
            IOrm orm,
            int id,
            bool mustSucceed)
        {
            var record = new ConversationLayout();
            record.SetKey(id);
            return DeleteAsync(record, orm, mustSucceed);
        }
        /// <summary>
        /// One of the two places that map the record key to the Id property. Find, FindAsync and
        /// the id-based deletes all go through these, so any change to the key's shape starts here.
        /// </summary>
        public static void SetKey(this ConversationLayout item, int id)
        {
            item.Id = id;
        }
        /// <summary>
        /// Returns the key through an out parameter; Find and FindAsync use it to remember the Id
        /// they may need to restore.
        /// </summary>
        public static void GetKey(this ConversationLayout item, out int id)
        {
            id = item.Id;
        }
        /// <summary>
        /// Every filter is optional. The -1 topLimitCount default is forwarded unchanged, and
        /// distinct is fixed to false for the six-argument overload.
        /// </summary>
        public static ConversationLayout[] FindAll(
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes = null,
            string sqlCondition = null,
            IEnumerable<ConversationLayoutFieldIndex> orderByFieldIndexes = null,
            int topLimitCount = -1)
        {
            return FindAll(
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false);
        }
        /// <summary>
        /// Unlike FindAll, this overload declares no default values, so callers must pass all five
        /// arguments; distinct is fixed to false.
        /// </summary>
        public static Task<ConversationLayout[]> FindAllAsync(
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConversationLayoutFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(
                orm,
                fieldIndexes,
                sqlCondition,
                orderByFieldIndexes,
                topLimitCount,
                false);
        }
        /// <summary>
        /// Both field lists go through the same int conversion, and sqlCondition is passed to
        /// orm.ReadAll exactly as given. Each RecordData the ORM returns becomes a new
        /// ConversationLayout via ConversationLayout.Create.
        /// </summary>
        public static ConversationLayout[] FindAll(
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConversationLayoutFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(
                    ConversationLayoutMetadata.Invariant,
                    Utilities.NullableConvertAll(
                        fieldIndexes,
                        CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(
                        orderByFieldIndexes,
                        CastFieldIndexToInt),
                    topLimitCount,
                    distinct),
                ConversationLayout.Create);
        }
        /// <summary>
        /// Awaits the read first because ConvertAll needs the finished RecordData collection; the
        /// conversion then runs synchronously.
        /// </summary>
        public static async Task<ConversationLayout[]> FindAllAsync(
            IOrm orm,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes,
            string sqlCondition,
            IEnumerable<ConversationLayoutFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            var recordDatas = await orm.ReadAllAsync(
                ConversationLayoutMetadata.Invariant,
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(
                    orderByFieldIndexes,
                    CastFieldIndexToInt),
                topLimitCount,
                distinct);
            return Utilities.ConvertAll(
                recordDatas,
                ConversationLayout.Create);
        }
        /// <summary>
        /// Batch insert with a null field list.
        /// </summary>
        public static int InsertAll(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return InsertAll(
                orm,
                items,
                null);
        }
        /// <summary>
        /// Async twin with a null field list.
        /// </summary>
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return InsertAllAsync(
                orm,
                items,
                null);
        }
        /// <summary>
        /// GetRecordData dereferences each entry, so a null element in items fails during this
        /// conversion, before the ORM is called. The int result is whatever orm.InsertAll reports.
        /// </summary>
        public static int InsertAll(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Converts items just as InsertAll does, then returns the ORM task unawaited.
        /// </summary>
        public static Task<int> InsertAllAsync(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Batch update with a null field list.
        /// </summary>
        public static int UpdateAll(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return UpdateAll(
                orm,
                items,
                null);
        }
        /// <summary>
        /// Async twin with a null field list.
        /// </summary>
        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return UpdateAllAsync(
                orm,
                items,
                null);
        }
        /// <summary>
        /// Maps each item to its RecordData and forwards the converted field list; the ORM's int
        /// result is returned unchanged.
        /// </summary>
        public static int UpdateAll(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Same conversion as UpdateAll, returning the ORM task.
        /// </summary>
        public static Task<int> UpdateAllAsync(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Batch insert-or-update with a null field list.
        /// </summary>
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return InsertOrUpdateAll(
                orm,
                items,
                null);
        }
        /// <summary>
        /// Async twin with a null field list.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return InsertOrUpdateAllAsync(
                orm,
                items,
                null);
        }
        /// <summary>
        /// Leaves the per-row choice between insert and update to orm.InsertOrUpdateAll and returns
        /// its int result.
        /// </summary>
        public static int InsertOrUpdateAll(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Same conversion as InsertOrUpdateAll, returning the ORM task.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(
            IOrm orm,
            IList<ConversationLayout> items,
            IEnumerable<ConversationLayoutFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(
                    items,
                    GetRecordData),
                Utilities.NullableConvertAll(
                    fieldIndexes,
                    CastFieldIndexToInt));
        }
        /// <summary>
        /// Has no field-list overload: rows are handed over only as RecordData, and the ORM's int
        /// result is returned.
        /// </summary>
        public static int DeleteAll(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return orm.DeleteAll(
                Utilities.ConvertAll(
                    items,
                    GetRecordData));
        }
        /// <summary>
        /// Async twin of DeleteAll, returning the ORM task unawaited.
        /// </summary>
        public static Task<int> DeleteAllAsync(
            IOrm orm,
            IList<ConversationLayout> items)
        {
            return orm.DeleteAllAsync(
                Utilities.ConvertAll(
                    items,
                    GetRecordData));
        }
        /// <summary>
        /// Named method used as the converter for NullableConvertAll. The explicit cast is needed
        /// because an enum does not convert to int implicitly.
        /// </summary>
        private static int CastFieldIndexToInt(ConversationLayoutFieldIndex index)
        {
            return (int)index;
        }
        /// <summary>
        /// Converter for ConvertAll in the batch methods; it returns the item's own RecordData.
        /// </summary>
        private static RecordData GetRecordData(ConversationLayout item)
        {
            return item.RecordData;
        }
    }
}
