using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Data access methods for ConversationThreadHistory.
    /// </summary>
    public static class ConversationThreadHistoryOrm
    {
        /// <summary>
        /// Find a ConversationThreadHistory record by its primary key attributes.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data..</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        public static bool Find(this ConversationThreadHistory item, IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustBeFound)
        {
            // Passing null field indexes means no field selection is given, so the full record is
            // requested.
            return Find(item, orm, conversationThreadHistoryId, conversationThreadId, mustBeFound, null);
        }

        /// <returns>
        /// A <see cref="Task"/> representing the asynchronous operation. The task result awaits to true if the record was found; otherwise, false.
        /// </returns>
        /// <summary>
        /// Asynchronously find a ConversationThreadHistory record by its primary key attributes.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data..</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        public static Task<bool> FindAsync(this ConversationThreadHistory item, IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustBeFound)
        {
            // Same as the synchronous overload; null reads the full record.
            return FindAsync(item, orm, conversationThreadHistoryId, conversationThreadId, mustBeFound, null);
        }

        /// <summary>
        /// Find a ConversationThreadHistory record by its primary key attributes, reading only selected fields.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data..</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static bool Find(this ConversationThreadHistory item, IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustBeFound, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Holds the caller's current key so it can be restored when nothing is found.
            int savedConversationThreadHistoryId, savedConversationThreadId;

            item.GetKey(out savedConversationThreadHistoryId, out savedConversationThreadId);
            // Select reads the key from the item itself, so the requested key must be written into
            // the item before the query.
            item.SetKey(conversationThreadHistoryId, conversationThreadId);
            // When mustBeFound is true, what happens on a miss depends on orm.Select.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // On a miss the item gets its earlier key back, so a failed Find does not leave the
            // item pointing at a key it has no data for.
            item.SetKey(savedConversationThreadHistoryId, savedConversationThreadId);
            return false;
        }

        /// <summary>
        /// Asynchronously find a ConversationThreadHistory record by its primary key attributes, reading only selected fields.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data..</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <returns>
        /// A <see cref="Task"/> representing the asynchronous operation. The task result awaits to true if the record was found; otherwise, false.
        /// </returns>
        public static async Task<bool> FindAsync(this ConversationThreadHistory item, IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustBeFound, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Same save, set and restore sequence as the synchronous Find, with the same effect on
            // a miss.
            int savedConversationThreadHistoryId, savedConversationThreadId;

            item.GetKey(out savedConversationThreadHistoryId, out savedConversationThreadId);
            // The key is set before the await; if the item is shared, other code can see the new
            // key while the query is running.
            item.SetKey(conversationThreadHistoryId, conversationThreadId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // Restored only on a false result; if SelectAsync throws, the item keeps the requested
            // key.
            item.SetKey(savedConversationThreadHistoryId, savedConversationThreadId);
            return false;
        }

        /// <summary>
        /// Select a ConversationThreadHistory record by its primary key attributes.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        public static bool Select(this ConversationThreadHistory item, IOrm orm, bool mustBeFound)
        {
            // A null field list requests the full record.
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        /// Asynchronously select a ConversationThreadHistory record by its primary key attributes.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        public static Task<bool> SelectAsync(this ConversationThreadHistory item, IOrm orm, bool mustBeFound)
        {
            // A null field list requests the full record.
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Select a ConversationThreadHistory record by its primary key attributes, reading only selected fields.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the database values.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static bool Select(this ConversationThreadHistory item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // NullableConvertAll receives null when no field list is given. The string passed to
            // orm.Select is the record name and is not the table name from the metadata.
            return orm.Select(item.RecordData, mustBeFound, "ConversationThreadHistory", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously select a ConversationThreadHistory record by its primary key attributes, reading only selected fields.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object that receives the database values.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustBeFound">Determines if the ConversationThreadHistory record must be found in the database.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static Task<bool> SelectAsync(this ConversationThreadHistory item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Same call as the synchronous Select, using the orm's async method.
            return orm.SelectAsync(item.RecordData, mustBeFound, "ConversationThreadHistory", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Data aware ConversationThreadHistory.AddNew overload insert a record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static void AddNew(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the insert covers the full record.
            AddNew(item, orm, null);
        }

        /// <summary>
        /// Data aware ConversationThreadHistory.AddNew overload insert a record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static Task AddNewAsync(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the insert covers the full record.
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Data aware ConversationThreadHistory.AddNew overload insert a record reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static void AddNew(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // The enum values are cast to their int field positions before being passed to the
            // orm, so enum values must match the order of the metadata fields.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Asynchronously data aware ConversationThreadHistory.AddNew overload insert a record reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <returns>
        /// A <see cref="Task" /> representing the asynchronous operation.
        /// </returns>
        public static async Task AddNewAsync(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Awaited here, so an exception from the insert surfaces through the returned task.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Update ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static bool Update(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the update covers the full record.
            return item.Update(orm, null);
        }

        /// <summary>
        /// Update ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static Task<bool> UpdateAsync(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the update covers the full record.
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Update ConversationThreadHistory record, reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static bool Update(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // The key used for the update comes from item.RecordData, so set the key on the item
            // before calling this.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Update ConversationThreadHistory record, reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <returns>
        /// A <see cref="Task" /> representing the asynchronous operation.
        /// </returns>
        public static Task<bool> UpdateAsync(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly, without awaiting it here.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate a ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static bool InsertOrUpdate(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the full record is written.
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        /// InsertOrUpdate a ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        public static Task<bool> InsertOrUpdateAsync(this ConversationThreadHistory item, IOrm orm)
        {
            // With no field list, the full record is written.
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// InsertOrUpdate ConversationThreadHistory record, reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        public static bool InsertOrUpdate(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // The orm decides whether to insert or update for the key held in item.RecordData.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// InsertOrUpdate ConversationThreadHistory record, reading only selected fields.
        /// </summary>
        /// <param name="item">Receives the data.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <returns>
        /// A <see cref="Task" /> representing the asynchronous operation.
        /// </returns>
        public static Task<bool> InsertOrUpdateAsync(this ConversationThreadHistory item, IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Returns the orm task directly, without awaiting it here.
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete a ConversationThreadHistory row.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object to delete.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustSucceed">Determines if a successful result is required.</param>
        public static bool Delete(this ConversationThreadHistory item, IOrm orm, bool mustSucceed)
        {
            // When mustSucceed is true, what happens on a failure depends on orm.Delete.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete a ConversationThreadHistory row.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory object to delete.</param>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="mustSucceed">Determines if a successful result is required.</param>
        public static Task<bool> DeleteAsync(this ConversationThreadHistory item, IOrm orm, bool mustSucceed)
        {
            // Returns the orm task directly, without awaiting it here.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Delete ConversationThreadHistory row by primary key.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustSucceed">Determines if a successful result is required.</param>
        public static bool Delete(IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustSucceed)
        {
            // A new item holds only the key once SetKey runs below; its other fields are whatever
            // the constructor sets, and they are not read from the database before the delete.
            var item = new ConversationThreadHistory();
            // Both key parts are set, because Delete works from the item's record data.
            item.SetKey(conversationThreadHistoryId, conversationThreadId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Asynchronously delete ConversationThreadHistory row by primary key.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        /// <param name="mustSucceed">Determines if a successful result is required.</param>
        public static Task<bool> DeleteAsync(IOrm orm, int conversationThreadHistoryId, int conversationThreadId, bool mustSucceed)
        {
            // Same as the synchronous overload: an item that carries only the key.
            var item = new ConversationThreadHistory();
            // Both key parts are set before the delete.
            item.SetKey(conversationThreadHistoryId, conversationThreadId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Set primary key values for a ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory record.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        public static void SetKey(this ConversationThreadHistory item, int conversationThreadHistoryId, int conversationThreadId)
        {
            // The argument order is ConversationThreadHistoryId first and ConversationThreadId
            // second; GetKey uses the same order.
            item.ConversationThreadHistoryId = conversationThreadHistoryId;
            item.ConversationThreadId = conversationThreadId;
        }

        /// <summary>
        /// Get primary key values from a ConversationThreadHistory record.
        /// </summary>
        /// <param name="item">The ConversationThreadHistory record.</param>
        /// <param name="conversationThreadHistoryId">Primary key ConversationThreadHistoryID.</param>
        /// <param name="conversationThreadId">Primary key ConversationThreadID.</param>
        public static void GetKey(this ConversationThreadHistory item, out int conversationThreadHistoryId, out int conversationThreadId)
        {
            // The order must match SetKey so that Find restores the saved values to the right
            // properties.
            conversationThreadHistoryId = item.ConversationThreadHistoryId;
            conversationThreadId = item.ConversationThreadId;
        }

        /// <summary>
        /// Find all ConversationThreadHistory rows with optional query condition, sort options and top limit count.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <param name="sqlCondition">Optional sql condition, the sql select condition part to append after WHERE keyword or null if not used.</param>
        /// <param name="orderByFieldIndexes">Optional sort on field indexes.</param>
        /// <param name="topLimitCount">Top limit count or 0 for full record list.</param>
        public static ConversationThreadHistory[] FindAll(IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ConversationThreadHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // The default is not distinct. A topLimitCount of 0 returns all rows.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Asynchronously find all ConversationThreadHistory rows with optional query condition, sort options and top limit count.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <param name="sqlCondition">Optional sql condition, the sql select condition part to append after WHERE keyword or null if not used.</param>
        /// <param name="orderByFieldIndexes">Optional sort on field indexes.</param>
        /// <param name="topLimitCount">Top limit count or 0 for full record list.</param>
        public static Task<ConversationThreadHistory[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // The default is not distinct.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Find all ConversationThreadHistory rows.with optional query condition, sort options and top limit count.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <param name="sqlCondition">Optional select condition (the SQL SELECT condition that is added after WHERE keyword), or null.</param>
        /// <param name="orderByFieldIndexes">Optional sort on field indexes.</param>
        /// <param name="topLimitCount">Top limit count or 0 for all rows.</param>
        /// <param name="distinct">Use SELECT DISTINCT if set to <c>true</c>.</param>
        public static ConversationThreadHistory[] FindAll(IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // sqlCondition is passed through as given and becomes part of the query after WHERE;
            // any values placed in it must be prepared by the caller. The fields are mapped to int
            // positions in the same way as for the single-record methods.
            var records = orm.ReadAll(ConversationThreadHistoryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            // Each RecordData row is wrapped into a ConversationThreadHistory through Create, and
            // the result array keeps the order returned by the orm.
            return Utilities.ConvertAll<RecordData, ConversationThreadHistory>(records, ConversationThreadHistory.Create);
        }

        /// <summary>
        /// Find all ConversationThreadHistory rows with optional query condition, sort options and top limit count.
        /// </summary>
        /// <param name="orm">The IOrm interface implementer object containing database layer ORM methods.</param>
        /// <param name="fieldIndexes">Optional field indexes to read only selected fields.</param>
        /// <param name="sqlCondition">Optional select condition (the SQL SELECT condition that is added after WHERE keyword), or null.</param>
        /// <param name="orderByFieldIndexes">Optional sort on field indexes.</param>
        /// <param name="topLimitCount">Top limit count or 0 for all rows.</param>
        /// <param name="distinct">Use SELECT DISTINCT if set to <c>true</c>.</param>
        /// <returns>
        /// A <see cref="T:System.Threading.Tasks.Task" /> representing the asynchronous operation. The task result will contain the ConversationThreadHistory array of found items.
        /// </returns>
        public static async Task<ConversationThreadHistory[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Same query as the synchronous FindAll, awaited.
            var records = await orm.ReadAllAsync(ConversationThreadHistoryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            // Each row is wrapped the same way as in the synchronous version.
            return Utilities.ConvertAll<RecordData, ConversationThreadHistory>(records, ConversationThreadHistory.Create);
        }

        /// <summary>
        /// Bulk-insert all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is inserted.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Bulk-insert all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is inserted.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk-insert all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Each item is reduced to its RecordData before the call, and the orm's return value
            // is passed back as is.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-insert all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Each item is reduced to its RecordData before the call.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-update all ConversationThreadHistory items provided in supplied list.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is updated.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Bulk-update all ConversationThreadHistory items provided in supplied list.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is updated.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk-update all ConversationThreadHistory items provided in supplied list.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Each item's key is read from its RecordData, so every item must have its key set.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-update all ConversationThreadHistory items provided in supplied list.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Each item's key is read from its RecordData.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-insert or update all ConversationThreadHistory items provided in supplied list, inserting if new or updating if exists.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is written.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Bulk-insert or update all ConversationThreadHistory items provided in supplied list, inserting if new or updating if exists.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // With no field list, every field is written.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk-insert or update all ConversationThreadHistory items provided in supplied list, inserting if new or updating if exists.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // For each RecordData, the orm decides whether to insert or update.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-insert or update all ConversationThreadHistory items provided in supplied list, inserting if new or updating if exists.
        /// </summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThreadHistory> items, IEnumerable<ConversationThreadHistoryFieldIndex> fieldIndexes)
        {
            // Async version of the same bulk call.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk-delete all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // Each item is reduced to its RecordData, whose key identifies the row to delete.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Bulk-delete all ConversationThreadHistory items provided in the supplied list.
        /// </summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<ConversationThreadHistory> items)
        {
            // Async version of the same bulk delete.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        private static int CastFieldIndexToInt(ConversationThreadHistoryFieldIndex index)
        {
            // Gives the enum value's underlying number, which is the field position the orm uses.
            return (int) index;
        }

        private static RecordData GetRecordData(ConversationThreadHistory item)
        {
            // Used as a method group by the bulk methods to pass each item's RecordData to the
            // orm.
            return item.RecordData;
        }
    }
}
