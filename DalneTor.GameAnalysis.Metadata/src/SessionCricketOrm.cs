using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    using S = SessionCricketMetadata;
    using FI = SessionCricketFieldIndex;

    /// <summary>
    /// Class containing methods that facilitate object-relational mapping (ORM) with DalneTor.Metadata.IOrm for the SessionCricket type.
    /// </summary>
    public static class SessionCricketOrm
    {
        /// <inheritdoc cref="Find(SessionCricket, IOrm, int, bool, IEnumerable{SessionCricketFieldIndex})"/>
        public static bool Find(this SessionCricket item, IOrm orm, int sessionId, bool mustBeFound)
        {
            return Find(item, orm, sessionId, mustBeFound, null);
        }

        /// <inheritdoc cref="FindAsync(SessionCricket, IOrm, int, bool, IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<bool> FindAsync(this SessionCricket item, IOrm orm, int sessionId, bool mustBeFound)
        {
            return FindAsync(item, orm, sessionId, mustBeFound, null);
        }

        /// <summary>
        /// Sets the key of the item and selects it; the previous key is restored when the record is not found.
        /// </summary>
        public static bool Find(this SessionCricket item, IOrm orm, int sessionId, bool mustBeFound, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The key is saved before it is overwritten, so a failed lookup leaves the item
            // pointing at the record it held before the call.
            int savedSessionId;
            item.GetKey(out savedSessionId);

            item.SetKey(sessionId);

            // Only the key is restored on failure. Whatever Select may have written to the other
            // fields is left as it is.
            if(item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // If Select throws instead of returning false, this line is never reached and the
                // item keeps the new key.
                item.SetKey(savedSessionId);
                return false;
            }
        }

        /// <summary>
        /// Asynchronously sets the key of the item and selects it; the previous key is restored when the record is not found.
        /// </summary>
        public static async Task<bool> FindAsync(this SessionCricket item, IOrm orm, int sessionId, bool mustBeFound, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The key is saved before it is overwritten, so a failed lookup leaves the item
            // pointing at the record it held before the call.
            int savedSessionId;
            item.GetKey(out savedSessionId);

            item.SetKey(sessionId);

            // The item is changed across the await, so callers should not touch the same item from
            // another task until the returned task completes.
            if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // If SelectAsync throws instead of returning false, this line is never reached and
                // the item keeps the new key.
                item.SetKey(savedSessionId);
                return false;
            }
        }

        /// <inheritdoc cref="Select(SessionCricket, IOrm, bool, IEnumerable{SessionCricketFieldIndex})"/>
        public static bool Select(this SessionCricket item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        /// <inheritdoc cref="SelectAsync(SessionCricket, IOrm, bool, IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<bool> SelectAsync(this SessionCricket item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads the fields of the item by its key.
        /// </summary>
        public static bool Select(this SessionCricket item, IOrm orm, bool mustBeFound, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // A null fieldIndexes stays null through NullableConvertAll, so the ORM gets no field
            // list. The table name "SessionCricket" must match the name the ORM knows for this
            // record type.
            return
                orm.Select(item.RecordData,
                           mustBeFound,
                           "SessionCricket",
                           fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously reads the fields of the item by its key.
        /// </summary>
        public static Task<bool> SelectAsync(this SessionCricket item, IOrm orm, bool mustBeFound, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // A null fieldIndexes stays null through NullableConvertAll, so the ORM gets no field
            // list. The table name "SessionCricket" must match the name the ORM knows for this
            // record type.
            return
                orm.SelectAsync(item.RecordData,
                                mustBeFound,
                                "SessionCricket",
                                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="AddNew(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static void AddNew(this SessionCricket item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        /// <inheritdoc cref="AddNewAsync(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static Task AddNewAsync(this SessionCricket item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item as a new record.
        /// </summary>
        public static void AddNew(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The field indexes are passed as plain ints, because the ORM works only with numeric
            // positions in RecordData.
            orm.Insert(item.RecordData,
                       fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously inserts the item as a new record.
        /// </summary>
        public static async Task AddNewAsync(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData,
                                  fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="Update(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static bool Update(this SessionCricket item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        /// <inheritdoc cref="UpdateAsync(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<bool> UpdateAsync(this SessionCricket item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Updates the record of the item.
        /// </summary>
        public static bool Update(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The returned bool comes straight from the ORM and is not checked here. Callers
            // decide what a false result means.
            return orm.Update(item.RecordData,
                              fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously updates the record of the item.
        /// </summary>
        public static Task<bool> UpdateAsync(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData,
                                   fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="InsertOrUpdate(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static bool InsertOrUpdate(this SessionCricket item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        /// <inheritdoc cref="InsertOrUpdateAsync(SessionCricket, IOrm, IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<bool> InsertOrUpdateAsync(this SessionCricket item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item, or updates it when its record already exists.
        /// </summary>
        public static bool InsertOrUpdate(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // Whether to insert or to update is decided by the ORM, not here.
            return orm.InsertOrUpdate(item.RecordData,
                                      fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously inserts the item, or updates it when its record already exists.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this SessionCricket item, IOrm orm, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData,
                                           fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        /// <summary>
        /// Deletes the record of the item.
        /// </summary>
        public static bool Delete(this SessionCricket item, IOrm orm, bool mustSucceed)
        {
            // The record is found by the key already set on the item, and mustSucceed is passed on
            // unchanged.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Asynchronously deletes the record of the item.
        /// </summary>
        public static Task<bool> DeleteAsync(this SessionCricket item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete the <see cref="SessionCricket"/> with the specified DalneTor.Metadata.IOrm and key field values.
        /// </summary>
        public static bool Delete(IOrm orm, int sessionId, bool mustSucceed)
        {
            // A throwaway item carries only the key. No other field is read or needed to delete by
            // key.
            var item = new SessionCricket();
            item.SetKey(sessionId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Asynchronously delete the <see cref="SessionCricket"/> with the specified DalneTor.Metadata.IOrm and key field values.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int sessionId, bool mustSucceed)
        {
            // A throwaway item carries only the key. No other field is read or needed to delete by
            // key.
            var item = new SessionCricket();
            item.SetKey(sessionId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sets the key field values of the item.
        /// </summary>
        public static void SetKey(this SessionCricket item, int sessionId)
        {
            item.SessionId = sessionId;
        }

        /// <summary>
        /// Gets the key field values of the item.
        /// </summary>
        public static void GetKey(this SessionCricket item, out int sessionId)
        {
            sessionId = item.SessionId;
        }

        /// <inheritdoc cref="FindAll(IOrm, IEnumerable{SessionCricketFieldIndex}, string, IEnumerable{SessionCricketFieldIndex}, int, bool)"/>
        public static SessionCricket[] FindAll(IOrm orm,
                                               IEnumerable<SessionCricketFieldIndex> fieldIndexes = null,
                                               string sqlCondition = null,
                                               IEnumerable<SessionCricketFieldIndex> orderByFieldIndexes = null,
                                               int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <inheritdoc cref="FindAllAsync(IOrm, IEnumerable{SessionCricketFieldIndex}, string, IEnumerable{SessionCricketFieldIndex}, int, bool)"/>
        public static Task<SessionCricket[]> FindAllAsync(IOrm orm,
                                                          IEnumerable<SessionCricketFieldIndex> fieldIndexes,
                                                          string sqlCondition,
                                                          IEnumerable<SessionCricketFieldIndex> orderByFieldIndexes,
                                                          int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads all records that match the condition.
        /// </summary>
        public static SessionCricket[] FindAll(IOrm orm,
                                               IEnumerable<SessionCricketFieldIndex> fieldIndexes,
                                               string sqlCondition,
                                               IEnumerable<SessionCricketFieldIndex> orderByFieldIndexes,
                                               int topLimitCount,
                                               bool distinct)
        {
            // sqlCondition is passed through unchanged, so callers must build it for the ORM's SQL
            // dialect. Each returned RecordData is wrapped by SessionCricket.Create, keeping the
            // ORM's order.
            return orm.ReadAll(S.Invariant,
                               fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                               sqlCondition,
                               orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                               topLimitCount,
                               distinct)
                .ConvertAll(SessionCricket.Create);
        }

        /// <summary>
        /// Asynchronously reads all records that match the condition.
        /// </summary>
        public static async Task<SessionCricket[]> FindAllAsync(IOrm orm,
                                                                IEnumerable<SessionCricketFieldIndex> fieldIndexes,
                                                                string sqlCondition,
                                                                IEnumerable<SessionCricketFieldIndex> orderByFieldIndexes,
                                                                int topLimitCount,
                                                                bool distinct)
        {
            // The await is wrapped in parentheses so that ConvertAll runs on the finished array
            // rather than on the Task.
            return (await orm.ReadAllAsync(S.Invariant,
                                           fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                                           sqlCondition,
                                           orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
                                           topLimitCount,
                                           distinct))
                .ConvertAll(SessionCricket.Create);
        }

        /// <inheritdoc cref="InsertAll(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static int InsertAll(IOrm orm, IList<SessionCricket> items)
        {
            return InsertAll(orm, items, null);
        }

        /// <inheritdoc cref="InsertAllAsync(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SessionCricket> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts all items.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The items list is converted up front. The ORM receives RecordData references, not
            // copies made here, so changes it makes to them show up on the items.
            return orm.InsertAll(items.ConvertAll(GetRecordData),
                                 fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously inserts all items.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The items list is converted up front. The ORM receives RecordData references, not
            // copies made here, so changes it makes to them show up on the items.
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
                                      fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="UpdateAll(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static int UpdateAll(IOrm orm, IList<SessionCricket> items)
        {
            return UpdateAll(orm, items, null);
        }

        /// <inheritdoc cref="UpdateAllAsync(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SessionCricket> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Updates all items.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The returned int comes straight from the ORM. The list is converted in full before
            // the call.
            return orm.UpdateAll(items.ConvertAll(GetRecordData),
                                 fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously updates all items.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
                                      fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <inheritdoc cref="InsertOrUpdateAll(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static int InsertOrUpdateAll(IOrm orm, IList<SessionCricket> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <inheritdoc cref="InsertOrUpdateAllAsync(IOrm, IList{SessionCricket},IEnumerable{SessionCricketFieldIndex})"/>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SessionCricket> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts or updates all items.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            // The returned int comes straight from the ORM. The list is converted in full before
            // the call.
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
                                         fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously inserts or updates all items.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SessionCricket> items, IEnumerable<SessionCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
                                              fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes all items.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SessionCricket> items)
        {
            // Each record is found by the key set on its item.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Asynchronously deletes all items.
        /// </summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<SessionCricket> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Converts a field index to its integer value.
        /// </summary>
        private static int CastFieldIndexToInt(SessionCricketFieldIndex index) { return unchecked((int)index); }

        /// <summary>
        /// Gets the record data of the item.
        /// </summary>
        private static RecordData GetRecordData(SessionCricket item) { return item.RecordData; }
    }
}
