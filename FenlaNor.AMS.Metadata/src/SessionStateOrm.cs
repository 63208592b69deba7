/*
 * Extension and static helpers store and load SessionState objects through an IOrm by passing each
 * item's RecordData, never setting columns one by one. Single-item calls (find, select, insert,
 * update, upsert, delete) and batch calls each come as a synchronous and asynchronous pair. The
 * shorter overloads forward null for the optional field list, so the longest overload of each pair
 * does the work. Typed SessionStateFieldIndex lists are cast to int before they reach the IOrm.
 * Lookup by key goes through SetKey, so Find changes the caller's own item before selecting into
 * it.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    //
    // Static Generic Methods for SessionState ORM
    //

    public static class SessionStateOrm
    {
        //
        // Single Item ORM Methods
        //

        public static bool Find(this SessionState item, IOrm orm, string sessionId, bool mustBeFound)
        {
            return Find(item, orm, sessionId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SessionState item, IOrm orm, string sessionId, bool mustBeFound)
        {
            return FindAsync(item, orm, sessionId, mustBeFound, null);
        }

        /// <summary>
        /// Writes sessionId into the item, then selects into that same item. The previous key is
        /// put back only when the select returns false, so a miss leaves the item's SessionId as it
        /// was. For example, an item keyed "a" that is looked up with "b" and not found ends up
        /// keyed "a" again. On a hit the new key stays, along with whatever the select read.
        /// </summary>
        public static bool Find(this SessionState item, IOrm orm, string sessionId, bool mustBeFound, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            string savedSessionId;
            GetKey(item, out savedSessionId);
            SetKey(item, sessionId);

            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;

            SetKey(item, savedSessionId);
            return false;
        }

        /// <summary>
        /// Keeps the same save, set, select and restore order as Find, but the restore runs only
        /// after the awaited select completes. Until the task finishes, the item holds the searched
        /// key rather than its old one.
        /// </summary>
        public static async Task<bool> FindAsync(this SessionState item, IOrm orm, string sessionId, bool mustBeFound,
            IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            string savedSessionId;
            GetKey(item, out savedSessionId);
            SetKey(item, sessionId);

            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;

            SetKey(item, savedSessionId);
            return false;
        }

        public static bool Select(this SessionState item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SessionState item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects using whatever key the item already holds, which is why Find sets the key first.
        /// mustBeFound and the literal "SessionState" go to the IOrm unchanged, and Find treats a
        /// true result as a hit.
        /// </summary>
        public static bool Select(this SessionState item, IOrm orm, bool mustBeFound, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound,
                "SessionState",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this SessionState item, IOrm orm, bool mustBeFound, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound,
                "SessionState",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this SessionState item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this SessionState item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData, with the optional field list cast to int positions by the
        /// same helper used throughout this class.
        /// </summary>
        public static void AddNew(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this SessionState item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this SessionState item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Writes the item's RecordData back through the IOrm and returns its bool result
        /// unchanged; no key is set here, so the item must already carry its SessionId.
        /// </summary>
        public static bool Update(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this SessionState item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SessionState item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the record to the IOrm's single upsert call instead of choosing between insert and
        /// update here.
        /// </summary>
        public static bool InsertOrUpdate(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this SessionState item, IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's own record data; mustSucceed is passed on for the IOrm to act on.
        /// </summary>
        public static bool Delete(this SessionState item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SessionState item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a fresh SessionState carrying only the key, so a row can be deleted by id without
        /// loading it first. Every other field keeps whatever a new SessionState holds.
        /// </summary>
        public static bool Delete(IOrm orm, string sessionId, bool mustSucceed)
        {
            var item = new SessionState();
            SetKey(item, sessionId);
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, string sessionId, bool mustSucceed)
        {
            var item = new SessionState();
            SetKey(item, sessionId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// SessionId is the only key field, so Find, the delete-by-id overloads and GetKey all go
        /// through this one property.
        /// </summary>
        public static void SetKey(this SessionState item, string sessionId)
        {
            item.SessionId = sessionId;
        }

        /// <summary>
        /// Returns the key through an out parameter, matching how Find saves it before overwriting.
        /// </summary>
        public static void GetKey(this SessionState item, out string sessionId)
        {
            sessionId = item.SessionId;
        }

        //
        // Multiple Item ORM Methods
        //

        public static SessionState[] FindAll(IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes = null,
            string sqlCondition = null, IEnumerable<SessionStateFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // The defaults mean no field list, no condition, no ordering, a top limit of -1 and
            // distinct off. Only this synchronous overload has defaults; its async twin needs
            // every argument.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SessionState[]> FindAllAsync(IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SessionStateFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static SessionState[] FindAll(IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SessionStateFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Reads raw records described by SessionStateMetadata.Invariant, then wraps each one
            // in a SessionState through SessionState.Create. Both the field list and the order-by
            // list are cast to int positions first, and sqlCondition is passed through as given.
            return Utilities.ConvertAll(orm.ReadAll(SessionStateMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SessionState.Create);
        }

        /// <summary>
        /// Same steps as FindAll; the records are wrapped only after the awaited read returns.
        /// </summary>
        public static async Task<SessionState[]> FindAllAsync(IOrm orm, IEnumerable<SessionStateFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SessionStateFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(SessionStateMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                SessionState.Create);
        }

        public static int InsertAll(IOrm orm, IList<SessionState> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SessionState> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Pulls each item's RecordData in list order and hands the whole batch over in one call.
        /// The returned int is whatever count the IOrm reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<SessionState> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SessionState> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            // Same extraction as InsertAll; the count again comes straight from the IOrm.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SessionState> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SessionState> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            // Batch upsert built the same way; the choice between insert and update is left to the
            // IOrm.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SessionState> items, IEnumerable<SessionStateFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<SessionState> items)
        {
            // Takes no field list, because deletion works on whole records.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SessionState> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        //
        // Private Implementation Methods
        //

        private static int CastFieldIndexToInt(SessionStateFieldIndex index)
        {
            // The IOrm works with int positions, so the typed index becomes its integer value
            // here.
            return (int)index;
        }

        private static RecordData GetRecordData(SessionState item)
        {
            // Used as a method group by ConvertAll in the batch calls to unwrap each item.
            return item.RecordData;
        }
    }
}
