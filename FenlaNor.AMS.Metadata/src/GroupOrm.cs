using System.Collections.Generic;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
    public static class GroupOrm
    {
        #region Find

        /// <summary>
        ///   Find and existing item by its key (all key fields).
        ///   <remarks>If the item is not found, all the original values of the item's fields are restored.</remarks>
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        public static bool Find(this Group item, IOrm orm, int groupId,
                                bool mustBeFound)
        {
            return item.Find(orm, groupId, mustBeFound, null);
        }

        /// <summary>
        ///   Find and existing item by its key (all key fields).
        ///   <remarks>If the item is not found, all the original values of the item's fields are restored.</remarks>
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        public static System.Threading.Tasks.Task<bool> FindAsync(this Group item, IOrm orm, int groupId,
                                bool mustBeFound)
        {
            return item.FindAsync(orm, groupId, mustBeFound, null);
        }

        /// <summary>
        ///   Find and existing item by its key (all key fields).
        ///   <remarks>If the item is not found, all the original values of the item's fields are restored.</remarks>
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <param name="fieldIndexes">The subset of fields to select - specifying the fields allows overriding the
        ///                            effect of Select[WhenFind] attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are selected.
        ///                            Note: Selecting only part of the fields can reduce performance gain
        ///                            due to extra database interactions upon usage of fields that where not
        ///                            selected at first, so usage of this option is recommended under full
        ///                            understanding of its impact.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        public static bool Find(this Group item, IOrm orm,
                                int groupId, bool mustBeFound,
                                IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The key is saved before being overwritten so that a failed lookup leaves the item
            // with the key it had on entry, not the one just searched for.
            int savedGroupId;

            // GetKey and SetKey carry every key field; if the key ever gains fields, the save, set
            // and restore steps here must all change together.
            item.GetKey(out savedGroupId);          // Save original values
            item.SetKey(groupId);

            // Select looks the record up by the key set just above and fills the item from it.
            // When mustBeFound is true and the record is missing, an exception leaves this method
            // before the restore below, so the item keeps the searched key.
            bool success = item.Select(orm, mustBeFound, fieldIndexes);
            if (success)
                return true;

            // Only the key fields are put back here; this is reached only when Select returned
            // false, which requires mustBeFound to be false.
            item.SetKey(savedGroupId);              // Restore original values

            return false;
        }

        /// <summary>
        ///   Find and existing item by its key (all key fields).
        ///   <remarks>If the item is not found, all the original values of the item's fields are restored.</remarks>
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <param name="fieldIndexes">The subset of fields to select - specifying the fields allows overriding the
        ///                            effect of Select[WhenFind] attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are selected.
        ///                            Note: Selecting only part of the fields can reduce performance gain
        ///                            due to extra database interactions upon usage of fields that where not
        ///                            selected at first, so usage of this option is recommended under full
        ///                            understanding of its impact.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this Group item, IOrm orm,
                                int groupId, bool mustBeFound,
                                IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Same steps as the blocking Find: save the key, set the searched key, select, and
            // restore the key only when nothing was found.
            int savedGroupId;

            item.GetKey(out savedGroupId);          // Save original values
            item.SetKey(groupId);

            // The item is changed in place across this await, so callers should not touch the same
            // Group instance until the task completes.
            bool success = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
            if (success)
                return true;

            // This is reached only on a false result; an exception from SelectAsync skips the
            // restore just as in the blocking form.
            item.SetKey(savedGroupId);              // Restore original values

            return false;
        }

        #endregion

        #region Select

        /// <summary>
        ///   Gets an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to select into.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        /// <seealso cref="FindAsync(FenlaNor.AMS.Metadata.Group,DalneTor.Metadata.IOrm,System.Int32,System.Boolean)" />
        public static bool Select(this Group item, IOrm orm,
                                  bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        ///   Gets an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to select into.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        /// <seealso cref="FindAsync(FenlaNor.AMS.Metadata.Group,DalneTor.Metadata.IOrm,System.Int32,System.Boolean)" />
        public static System.Threading.Tasks.Task<bool> SelectAsync(this Group item, IOrm orm,
                                  bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        ///   Gets an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to select into.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <param name="fieldIndexes">The subset of fields to select - specifying the fields allows overriding the
        ///                            effect of Select[WhenFind] attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are selected.
        ///                            Note: Selecting only part of the fields can reduce performance gain
        ///                            due to extra database interactions upon usage of fields that where not
        ///                            selected at first, so usage of this option is recommended under full
        ///                            understanding of its impact.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        /// <seealso cref="FindAsync(FenlaNor.AMS.Metadata.Group,DalneTor.Metadata.IOrm,System.Int32,System.Boolean)" />
        public static bool Select(this Group item, IOrm orm,
                                  bool mustBeFound, IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The table name "Group" and the int field indexes are how the ORM layer identifies
            // what to read; the field list is converted element by element, and a null list is
            // passed on to mean all fields, as the parameter docs state.
            return orm.Select(item.RecordData, mustBeFound,
                              "Group", fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Gets an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to select into.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustBeFound">Indicates whether to throw an exception if the item is not found.</param>
        /// <param name="fieldIndexes">The subset of fields to select - specifying the fields allows overriding the
        ///                            effect of Select[WhenFind] attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are selected.
        ///                            Note: Selecting only part of the fields can reduce performance gain
        ///                            due to extra database interactions upon usage of fields that where not
        ///                            selected at first, so usage of this option is recommended under full
        ///                            understanding of its impact.</param>
        /// <returns>True if the item was found, or false otherwise.</returns>
        /// <seealso cref="FindAsync(FenlaNor.AMS.Metadata.Group,DalneTor.Metadata.IOrm,System.Int32,System.Boolean)" />
        public static System.Threading.Tasks.Task<bool> SelectAsync(this Group item, IOrm orm,
                                  bool mustBeFound, IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of Select; the task is returned directly rather than awaited, so
            // exceptions thrown while building the arguments surface synchronously to the caller.
            return orm.SelectAsync(item.RecordData, mustBeFound,
                              "Group", fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        #endregion

        #region Add

        /// <summary>
        ///   Adds a new item.
        ///   Note: There is no 'FindOrAddNew' method since it is impossible to implement a concurrency-safe one.
        ///         The correct sequence to use is 'Find' and if the item is not found, an 'AddNew' call.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <param name="orm">The ORM layer.</param>
        public static void AddNew(this Group item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        /// <summary>
        ///   Adds a new item.
        ///   Note: There is no 'FindOrAddNew' method since it is impossible to implement a concurrency-safe one.
        ///         The correct sequence to use is 'Find' and if the item is not found, an 'AddNew' call.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <param name="orm">The ORM layer.</param>
        public static System.Threading.Tasks.Task AddNewAsync(this Group item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        ///   Adds a new item.
        ///   Note: There is no 'FindOrAddNew' method since it is impossible to implement a concurrency-safe one.
        ///         The correct sequence to use is 'Find' and if the item is not found, an 'AddNew' call.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to insert - specifying the fields allows overriding the
        ///                            effect of Insert attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted.</param>
        public static void AddNew(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Only the record data goes to the ORM layer; any key value generated by the insert
            // reaches the item only through that shared record data.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Adds a new item.
        ///   Note: There is no 'FindOrAddNew' method since it is impossible to implement a concurrency-safe one.
        ///         The correct sequence to use is 'Find' and if the item is not found, an 'AddNew' call.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to insert - specifying the fields allows overriding the
        ///                            effect of Insert attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted.</param>
        public static async System.Threading.Tasks.Task AddNewAsync(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Awaited rather than returned directly, unlike the other async wrappers; the
            // observable result for the caller is the same completed task.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        #endregion

        #region Update

        /// <summary>
        ///   Updates an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <returns>True if the item existed and updated or no change was detected (therefore an update was not required).</returns>
        public static bool Update(this Group item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        /// <summary>
        ///   Updates an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <returns>True if the item existed and updated or no change was detected (therefore an update was not required).</returns>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Group item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        ///   Updates an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to update - specifying the fields allows overriding the
        ///                            effect of Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are updated if values changed.</param>
        /// <returns>True if the item existed and updated or no change was detected (therefore an update was not required).</returns>
        public static bool Update(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The boolean from the ORM layer is returned unchanged, so a true result can also mean
            // no field differed and nothing was written.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Updates an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to update - specifying the fields allows overriding the
        ///                            effect of Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are updated if values changed.</param>
        /// <returns>True if the item existed and updated or no change was detected (therefore an update was not required).</returns>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of Update, passing the same converted field list.
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        #endregion

        #region Insert Or Update

        /// <summary>
        ///   Inserts a new item or updates it if it already exists (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="item">The item to insert or update.</param>
        /// <param name="orm">The ORM layer.</param>
        public static bool InsertOrUpdate(this Group item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        ///   Inserts a new item or updates it if it already exists (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="item">The item to insert or update.</param>
        /// <param name="orm">The ORM layer.</param>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Group item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        ///   Inserts a new item or updates it if it already exists (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="item">The item to insert or update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to insert or update - specifying the fields allows overriding the
        ///                            effect of Insert/Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted or updated.</param>
        public static bool InsertOrUpdate(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The choice between insert and update is made entirely by the ORM layer from the
            // record data.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Inserts a new item or updates it if it already exists (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="item">The item to insert or update.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of fields to insert or update - specifying the fields allows overriding the
        ///                            effect of Insert/Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted or updated.</param>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Group item, IOrm orm,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of InsertOrUpdate.
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        #endregion

        #region Delete

        /// <summary>
        ///   Deletes an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to delete.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustSucceed">Indicates whether to throw an exception if the item does not exist.</param>
        /// <returns>True if the item existed and deleted (or didn't exist while mustSucceed was false), or false otherwise.</returns>
        public static bool Delete(this Group item, IOrm orm, bool mustSucceed)
        {
            // Deletion is by key, so only the key fields of the item matter to this call.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        ///   Deletes an existing item by its key (all key fields).
        /// </summary>
        /// <param name="item">The item to delete.</param>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="mustSucceed">Indicates whether to throw an exception if the item does not exist.</param>
        /// <returns>True if the item existed and deleted (or didn't exist while mustSucceed was false), or false otherwise.</returns>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(this Group item, IOrm orm, bool mustSucceed)
        {
            // Asynchronous twin of Delete.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        ///   Deletes an existing item by its key (all key fields).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustSucceed">Indicates whether to throw an exception if the item does not exist.</param>
        /// <returns>True if the item existed and deleted (or didn't exist while mustSucceed was false), or false otherwise.</returns>
        public static bool Delete(IOrm orm,
                                  int groupId, bool mustSucceed)
        {
            // A fresh Group is enough here because deletion needs only the key; no other field is
            // read or loaded first.
            Group item = new Group();

            // Every key field must be set before deleting, otherwise the delete would target
            // whatever key a new Group starts with.
            item.SetKey(groupId);

            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        ///   Deletes an existing item by its key (all key fields).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        /// <param name="mustSucceed">Indicates whether to throw an exception if the item does not exist.</param>
        /// <returns>True if the item existed and deleted (or didn't exist while mustSucceed was false), or false otherwise.</returns>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm,
                                  int groupId, bool mustSucceed)
        {
            // Same pattern as the blocking Delete: a fresh item carrying only the key.
            Group item = new Group();

            item.SetKey(groupId);

            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Set/Get key

        /// <summary>
        ///   Sets the item's key values (all key fields).
        /// </summary>
        /// <param name="item">The item to set the key for.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        public static void SetKey(this Group item, int groupId)
        {
            // The single key field is GroupId, so setting it sets the whole key.
            item.GroupId = groupId;
        }

        /// <summary>
        ///   Gets the item's key values (all key fields).
        /// </summary>
        /// <param name="item">The item to get the key from.</param>
        /// <param name="groupId">Identity - This field is auto-generated..</param>
        public static void GetKey(this Group item, out int groupId)
        {
            // Paired with SetKey; Find relies on the two covering exactly the same key fields.
            groupId = item.GroupId;
        }

        #endregion



        #region Find All

        /// <summary>
        ///   Finds all items that match the selection condition - all items are returned.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of finelds to read - if null is specified, all fields are selected.</param>
        /// <param name="sqlCondition">The SQL selection condition to apply (leave null to retrieve all items).</param>
        /// <param name="orderByFieldIndexes">The subset of fields to sort by - leave null for a non-ordered result set.</param>
        /// <param name="topLimitCount">A limit on the number of returned items - use zero for no limit.</param>
        /// <returns>An array, contaning all selected items' data.</returns>
        public static Group[] FindAll(IOrm orm, IEnumerable<GroupFieldIndex> fieldIndexes = null,
                                         string sqlCondition = null, IEnumerable<GroupFieldIndex> orderByFieldIndexes = null,
                                         int topLimitCount = -1)
        {
            // Defaults distinct to false, so duplicate rows are kept.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        ///   Finds all items that match the selection condition - all items are returned.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of finelds to read - if null is specified, all fields are selected.</param>
        /// <param name="sqlCondition">The SQL selection condition to apply (leave null to retrieve all items).</param>
        /// <param name="orderByFieldIndexes">The subset of fields to sort by - leave null for a non-ordered result set.</param>
        /// <param name="topLimitCount">A limit on the number of returned items - use zero for no limit.</param>
        /// <returns>An array, contaning all selected items' data.</returns>
        public static System.Threading.Tasks.Task<Group[]> FindAllAsync(IOrm orm, IEnumerable<GroupFieldIndex> fieldIndexes,
                                         string sqlCondition, IEnumerable<GroupFieldIndex> orderByFieldIndexes,
                                         int topLimitCount)
        {
            // Defaults distinct to false, matching the blocking FindAll.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        ///   Finds all items that match the selection condition - all items are returned.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of finelds to read - if null is specified, all fields are selected.</param>
        /// <param name="sqlCondition">The SQL selection condition to apply (leave null to retrieve all items).</param>
        /// <param name="orderByFieldIndexes">The subset of fields to sort by - leave null for a non-ordered result set.</param>
        /// <param name="topLimitCount">A limit on the number of returned items - use zero for no limit.</param>
        /// <param name="distinct">Retrieve only distinct values (e.g. skip duplicate ones). Note: specifying
        ///                        this flag to true might cause omission of part of the last variable-length field value.</param>
        /// <returns>An array, contaning all selected items' data.</returns>
        public static Group[] FindAll(IOrm orm, IEnumerable<GroupFieldIndex> fieldIndexes,
                                         string sqlCondition, IEnumerable<GroupFieldIndex> orderByFieldIndexes,
                                         int topLimitCount, bool distinct)
        {
            // GroupMetadata.Invariant tells the ORM layer which record layout to read. Each
            // returned RecordData is wrapped by Group.Create, so the array has one Group per row
            // in the order the ORM returned them; a topLimitCount of zero means no limit.
            return orm.ReadAll(GroupMetadata.Invariant,
                               fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt),
                               sqlCondition,
                               orderByFieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt),
                               topLimitCount,
                               distinct).ConvertAll<RecordData, Group>(Group.Create);
        }

        /// <summary>
        ///   Finds all items that match the selection condition - all items are returned.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="fieldIndexes">The subset of finelds to read - if null is specified, all fields are selected.</param>
        /// <param name="sqlCondition">The SQL selection condition to apply (leave null to retrieve all items).</param>
        /// <param name="orderByFieldIndexes">The subset of fields to sort by - leave null for a non-ordered result set.</param>
        /// <param name="topLimitCount">A limit on the number of returned items - use zero for no limit.</param>
        /// <param name="distinct">Retrieve only distinct values (e.g. skip duplicate ones). Note: specifying
        ///                        this flag to true might cause omission of part of the last variable-length field value.</param>
        /// <returns>An array, contaning all selected items' data.</returns>
        public static async System.Threading.Tasks.Task<Group[]> FindAllAsync(IOrm orm, IEnumerable<GroupFieldIndex> fieldIndexes,
                                         string sqlCondition, IEnumerable<GroupFieldIndex> orderByFieldIndexes,
                                         int topLimitCount, bool distinct)
        {
            // The records are awaited first and converted afterwards, so no Group objects are
            // created until the whole read has finished.
            RecordData[] records = await orm.ReadAllAsync(GroupMetadata.Invariant,
                               fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt),
                               sqlCondition,
                               orderByFieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt),
                               topLimitCount,
                               distinct);

            // Conversion keeps the row order, so an orderByFieldIndexes sort is preserved in the
            // result.
            return records.ConvertAll<RecordData, Group>(Group.Create);
        }

        #endregion

        #region Bulk operations

        /// <summary>
        ///   Insert all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int InsertAll(IOrm orm, IList<Group> items)
        {
            // A null field list means all fields are inserted.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        ///   Insert all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<Group> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        ///   Insert all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert.</param>
        /// <param name="fieldIndexes">The subset of fields to insert - specifying the fields allows overriding the
        ///                            effect of Insert attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int InsertAll(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The items are mapped to their record data one for one in list order before the bulk
            // call. The count returned is whatever the ORM layer reports and may differ from
            // items.Count.
            return orm.InsertAll(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                     fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Insert all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert.</param>
        /// <param name="fieldIndexes">The subset of fields to insert - specifying the fields allows overriding the
        ///                            effect of Insert attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of InsertAll, with the same one-for-one mapping of items to record
            // data.
            return orm.InsertAllAsync(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                     fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Update all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to update.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int UpdateAll(IOrm orm, IList<Group> items)
        {
            // A null field list means all changed fields are updated.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        ///   Update all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to update.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<Group> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        ///   Update all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to update.</param>
        /// <param name="fieldIndexes">The subset of fields to update - specifying the fields allows overriding the
        ///                            effect of Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are updated if values changed.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int UpdateAll(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Each item is located by the key inside its record data, so every item's key must be
            // set before this call.
            return orm.UpdateAll(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                     fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Update all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to update.</param>
        /// <param name="fieldIndexes">The subset of fields to update - specifying the fields allows overriding the
        ///                            effect of Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are updated if values changed.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of UpdateAll.
            return orm.UpdateAllAsync(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                     fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Insert all items or update them if they already exist in a bulk (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<Group> items)
        {
            // A null field list means all fields are inserted or updated.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        ///   Insert all items or update them if they already exist in a bulk (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Group> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        ///   Insert all items or update them if they already exist in a bulk (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The subset of fields to insert or update - specifying the fields allows overriding the
        ///                            effect of Insert/Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted or updated.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // The insert or update choice is made per record by the ORM layer; the returned count
            // is its total of changed rows.
            return orm.InsertOrUpdateAll(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                             fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Insert all items or update them if they already exist in a bulk (insert allows none-existing-foreign-key values
        ///    while find doesn't allow them - use this function only when there is strong evidence that the item
        ///    probably doesn't exist or it involves none-existing-foreign-key values).
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to insert or update.</param>
        /// <param name="fieldIndexes">The subset of fields to insert or update - specifying the fields allows overriding the
        ///                            effect of Insert/Update attribute specifications in the metadata.
        ///                            If set to null, the effect of the metadata is overriden, so all item
        ///                            fields are inserted or updated.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Group> items,
                                  IEnumerable<GroupFieldIndex> fieldIndexes)
        {
            // Asynchronous twin of InsertOrUpdateAll.
            return orm.InsertOrUpdateAllAsync(items.ConvertAll<Group, RecordData>(GetRecordData),
                                                                             fieldIndexes.NullableConvertAll<GroupFieldIndex, int>(CastFieldIndexToInt));
        }

        /// <summary>
        ///   Delete all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to delete.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static int DeleteAll(IOrm orm, IList<Group> items)
        {
            // Only the keys in each record's data identify the rows to delete. There is no
            // field-list overload because a delete writes no field values.
            return orm.DeleteAll(items.ConvertAll<Group, RecordData>(GetRecordData));
        }

        /// <summary>
        ///   Delete all items in a bulk.
        /// </summary>
        /// <param name="orm">The ORM layer.</param>
        /// <param name="items">The items to delete.</param>
        /// <returns>Number of changed rows (return value of the actual ORM operation).</returns>
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<Group> items)
        {
            // Asynchronous twin of DeleteAll.
            return orm.DeleteAllAsync(items.ConvertAll<Group, RecordData>(GetRecordData));
        }

        #endregion

        #region Misc

        /// <summary>
        /// Named method used as the converter delegate for every field-index list in this class.
        /// The enum's underlying value is the field index the ORM layer expects; for example, a
        /// member declared with value 3 is passed as 3.
        /// </summary>
        private static int CastFieldIndexToInt(GroupFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter delegate for the bulk methods. It hands over the item's own record data rather
        /// than building a new record.
        /// </summary>
        private static RecordData GetRecordData(Group item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
