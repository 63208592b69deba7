using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>Provides extension methods for use with the IOrm interface.</summary>
    public static class RoleOrm
    {
        /// <summary>
        /// Finds an object with a key.  Please refer to IOrm.Select for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId">Role id field</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustBeFound is true and the item
        /// is missing from the database</exception>
        public static bool Find(this Role item, IOrm orm, int roleId, bool mustBeFound)
        {
            // Forwards with a null field list, which the longer overload passes on so that every
            // field is loaded.
            return item.Find(orm, roleId, mustBeFound, null);
        }

        /// <summary>
        /// Finds an object with a key asynchronously.  Please refer to IOrm.Select for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId">Role id field</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustBeFound is true and the item
        /// is missing from the database</exception>
        public static Task<bool> FindAsync(this Role item, IOrm orm, int roleId, bool mustBeFound)
        {
            // Forwards with a null field list so that every field is loaded, the same as the
            // synchronous Find.
            return item.FindAsync(orm, roleId, mustBeFound, null);
        }

        /// <summary>
        /// Finds an object with a key.  Please refer to IOrm.Select for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId">Role id field</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <param name="fieldIndexes">List of fields to load</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustBeFound is true and the item
        /// is missing from the database</exception>
        public static bool Find(this Role item, IOrm orm, int roleId, bool mustBeFound, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The current key is saved first so a failed lookup can put it back.
            int savedRoleId;
            item.GetKey(out savedRoleId);
            // The key is written before Select because Select reads the key from the item's own
            // record data.
            item.SetKey(roleId);

            // On success the item keeps the new key and whatever fields the select loaded into it.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // On a miss the old key is restored so the item is not left holding an id that
                // matched nothing. If Select throws because mustBeFound is true, this line never
                // runs and the new key stays in place.
                item.SetKey(savedRoleId);
                return false;
            }
        }

        /// <summary>
        /// Finds an object with a key asynchronously.  Please refer to IOrm.Select for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId">Role id field</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <param name="fieldIndexes">List of fields to load</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustBeFound is true and the item
        /// is missing from the database</exception>
        public static async Task<bool> FindAsync(this Role item, IOrm orm, int roleId, bool mustBeFound, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The key is saved before the await, and the item is changed in place across it. The
            // caller should not touch the item until the task finishes.
            int savedRoleId;
            item.GetKey(out savedRoleId);
            item.SetKey(roleId);

            // A failed asynchronous select restores the previous key, the same as Find. An
            // exception leaves the new key on the item.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                // The old key is restored only on a false result, not when the select throws.
                item.SetKey(savedRoleId);
                return false;
            }
        }

        /// <summary>
        /// Selects the item from the database using the key field (usually the id).
        /// Please refer to IOrm.Select for general information on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">The item does not exist in the
        /// database and mustBeFound is true</exception>
        public static bool Select(this Role item, IOrm orm, bool mustBeFound)
        {
            // Passes a null field list, which NullableConvertAll turns into a null int list for
            // the orm.
            return item.Select(orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects the item from the database asynchronously using the key field
        /// (usually the id). Please refer to IOrm.Select for general information on
        /// this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">The item does not exist in the
        /// database and mustBeFound is true</exception>
        public static Task<bool> SelectAsync(this Role item, IOrm orm, bool mustBeFound)
        {
            // Passes a null field list, the same as the synchronous Select.
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects the item from the database using the key field (usually the id).
        /// Please refer to IOrm.Select for general information on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <param name="fieldIndexes">List of fields to load</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">The item does not exist in the
        /// database and mustBeFound is true</exception>
        public static bool Select(this Role item, IOrm orm, bool mustBeFound, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The table name "Role" is passed as a literal here, while FindAll passes
            // RoleMetadata.Invariant. Both must name the same table.
            return orm.Select(item.RecordData, mustBeFound, "Role", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Selects the item from the database asynchronously using the key field
        /// (usually the id). Please refer to IOrm.Select for general information on
        /// this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustBeFound">True indicating that the item must already exist
        /// in the database</param>
        /// <param name="fieldIndexes">List of fields to load</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">The item does not exist in the
        /// database and mustBeFound is true</exception>
        public static Task<bool> SelectAsync(this Role item, IOrm orm, bool mustBeFound, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The table name is the same "Role" literal as in the synchronous Select. Changing one
            // without the other splits the two paths.
            return orm.SelectAsync(item.RecordData, mustBeFound, "Role", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Adds a new item to the database.  Please refer to IOrm.Insert for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <exception cref="OrmDuplicateDataException">The item already exists in the
        /// database</exception>
        public static void AddNew(this Role item, IOrm orm)
        {
            // A null field list is forwarded, so the insert covers the orm's default set of
            // fields.
            item.AddNew(orm, null);
        }

        /// <summary>
        /// Adds a new item to the database asynchronously.  Please refer to
        /// IOrm.Insert for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <exception cref="OrmDuplicateDataException">The item already exists in the
        /// database</exception>
        public static Task AddNewAsync(this Role item, IOrm orm)
        {
            // Forwards with a null field list, the same as AddNew.
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Adds a new item to the database.  Please refer to IOrm.Insert for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <exception cref="OrmDuplicateDataException">The item already exists in the
        /// database</exception>
        public static void AddNew(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Each RoleFieldIndex is cast to its int value, so the enum order must match the field
            // order in the Role metadata.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Adds a new item to the database asynchronously.  Please refer to
        /// IOrm.Insert for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <exception cref="OrmDuplicateDataException">The item already exists in the
        /// database</exception>
        public static async Task AddNewAsync(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The insert is awaited, so a duplicate-data exception comes out of the returned task
            // rather than at the call.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates an existing item in the database.  Please refer to IOrm.Update for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <returns>True if successful, false otherwise</returns>
        public static bool Update(this Role item, IOrm orm)
        {
            // Forwards with a null field list so the orm chooses which fields to save.
            return item.Update(orm, null);
        }

        /// <summary>
        /// Updates an existing item in the database asynchronously.  Please refer to
        /// IOrm.Update for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <returns>True if successful, false otherwise</returns>
        public static Task<bool> UpdateAsync(this Role item, IOrm orm)
        {
            // Forwards with a null field list, the same as Update.
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Updates an existing item in the database.  Please refer to IOrm.Update for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>True if successful, false otherwise</returns>
        public static bool Update(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The false result from the orm is passed straight back and is not turned into an
            // exception here.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates an existing item in the database asynchronously.  Please refer to
        /// IOrm.Update for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>True if successful, false otherwise</returns>
        public static Task<bool> UpdateAsync(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The orm's task is returned without awaiting it, so no state machine is built for
            // this wrapper.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts a new item in the database or updates an existing item depending on
        /// whether the database already contains the item.  Please refer to
        /// IOrm.InsertOrUpdate for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        public static bool InsertOrUpdate(this Role item, IOrm orm)
        {
            // Forwards with a null field list.
            return item.InsertOrUpdate(orm, null);
        }

        /// <summary>
        /// Inserts a new item in the database or updates an existing item asynchronously
        /// depending on whether the database already contains the item.  Please refer to
        /// IOrm.InsertOrUpdate for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        public static Task<bool> InsertOrUpdateAsync(this Role item, IOrm orm)
        {
            // Forwards with a null field list.
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Inserts a new item in the database or updates an existing item depending on
        /// whether the database already contains the item.  Please refer to
        /// IOrm.InsertOrUpdate for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        public static bool InsertOrUpdate(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Whether a row is inserted or updated is decided by the orm from the record data's
            // key.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts a new item in the database or updates an existing item asynchronously
        /// depending on whether the database already contains the item.  Please refer to
        /// IOrm.InsertOrUpdate for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        public static Task<bool> InsertOrUpdateAsync(this Role item, IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Asynchronous form of InsertOrUpdate, with the orm's task returned directly.
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes an item from the database.  Please refer to IOrm.Delete for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustSucceed">If true then the delete must succeed (otherwise
        /// an exception is thrown)</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustSucceed is true and the item
        /// was not removed from the database, probably because the item did not exist</exception>
        public static bool Delete(this Role item, IOrm orm, bool mustSucceed)
        {
            // Only the key in the record data matters for finding the row. Other field values are
            // carried along as they are.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes an item from the database.  Please refer to IOrm.Delete for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="mustSucceed">If true then the delete must succeed (otherwise
        /// an exception is thrown)</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustSucceed is true and the item
        /// was not removed from the database, probably because the item did not exist</exception>
        public static Task<bool> DeleteAsync(this Role item, IOrm orm, bool mustSucceed)
        {
            // Returns the orm's task directly. With mustSucceed, any exception comes out of that
            // task.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes an item with a key from the database.  Please refer to IOrm.Delete
        /// for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId"></param>
        /// <param name="mustSucceed">If true then the delete must succeed (otherwise
        /// an exception is thrown)</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustSucceed is true and the item
        /// was not removed from the database, probably because the item did not exist</exception>
        public static bool Delete(IOrm orm, int roleId, bool mustSucceed)
        {
            // A fresh Role whose key alone is set is enough to delete a row by id, with no select
            // beforehand.
            Role item = new Role();
            item.SetKey(roleId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Deletes an item with a key from the database.  Please refer to IOrm.Delete
        /// for general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="roleId"></param>
        /// <param name="mustSucceed">If true then the delete must succeed (otherwise
        /// an exception is thrown)</param>
        /// <returns>True if successful, false otherwise</returns>
        /// <exception cref="OrmDataMissingException">mustSucceed is true and the item
        /// was not removed from the database, probably because the item did not exist</exception>
        public static Task<bool> DeleteAsync(IOrm orm, int roleId, bool mustSucceed)
        {
            // Builds a key-only Role, the same as the synchronous Delete.
            Role item = new Role();
            item.SetKey(roleId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sets the key of an item (usually the id).
        /// </summary>
        /// <param name="roleId"></param>
        public static void SetKey(this Role item, int roleId)
        {
            // Role has a single int key, so setting the key is just assigning RoleId.
            item.RoleId = roleId;
        }

        /// <summary>
        /// Gets the key of an item (usually the id).
        /// </summary>
        /// <param name="roleId"></param>
        public static void GetKey(this Role item, out int roleId)
        {
            // Written as an out parameter to match the shape SetKey expects for the key value.
            roleId = item.RoleId;
        }

        /// <summary>
        /// Finds all items in the database.  Please refer to IOrm.ReadAll for general
        /// description on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to load (if null then all are
        /// loaded)</param>
        /// <param name="sqlCondition">String representing a SQL condition that each
        /// returned item will satisfy (can be null indicating that no conditions need
        /// be applied)</param>
        /// <param name="orderByFieldIndexes">List of fields to order by (can be null
        /// indicating no order)</param>
        /// <param name="topLimitCount">Integer indicating how many items to return.</param>
        /// <returns>Array of items that were found</returns>
        public static Role[] FindAll(IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<RoleFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Forwards with distinct set to false.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds all items in the database asynchronously.  Please refer to
        /// IOrm.ReadAll for general description on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to load (if null then all are
        /// loaded)</param>
        /// <param name="sqlCondition">String representing a SQL condition that each
        /// returned item will satisfy (can be null indicating that no conditions need
        /// be applied)</param>
        /// <param name="orderByFieldIndexes">List of fields to order by (can be null
        /// indicating no order)</param>
        /// <param name="topLimitCount">Integer indicating how many items to return.</param>
        /// <returns>Array of items that were found</returns>
        public static Task<Role[]> FindAllAsync(IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoleFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // Forwards with distinct set to false.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds all items in the database.  Please refer to IOrm.ReadAll for general
        /// description on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to load (if null then all are
        /// loaded)</param>
        /// <param name="sqlCondition">String representing a SQL condition that each
        /// returned item will satisfy (can be null indicating that no conditions need
        /// be applied)</param>
        /// <param name="orderByFieldIndexes">List of fields to order by (can be null
        /// indicating no order)</param>
        /// <param name="topLimitCount">Integer indicating how many items to return.</param>
        /// <param name="distinct">Whether result rows should be distinct</param>
        /// <returns>Array of items that were found</returns>
        public static Role[] FindAll(IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoleFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Every row the orm returns is wrapped through Role.Create. A row that fails
            // validation would throw partway through the conversion.
            return Utilities.ConvertAll(
                    orm.ReadAll(RoleMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                    Role.Create);
        }

        /// <summary>
        /// Finds all items in the database asynchronously.  Please refer to
        /// IOrm.ReadAll for general description on this method.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="fieldIndexes">List of fields to load (if null then all are
        /// loaded)</param>
        /// <param name="sqlCondition">String representing a SQL condition that each
        /// returned item will satisfy (can be null indicating that no conditions need
        /// be applied)</param>
        /// <param name="orderByFieldIndexes">List of fields to order by (can be null
        /// indicating no order)</param>
        /// <param name="topLimitCount">Integer indicating how many items to return.</param>
        /// <param name="distinct">Whether result rows should be distinct</param>
        /// <returns>Array of items that were found</returns>
        public static async Task<Role[]> FindAllAsync(IOrm orm, IEnumerable<RoleFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoleFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The read is awaited before the conversion, so the rows are wrapped into Role objects
            // only after the query has finished.
            return Utilities.ConvertAll(
                    await orm.ReadAllAsync(RoleMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                    Role.Create);
        }

        /// <summary>
        /// Inserts all objects to the database.  This will generate INSERTs for all
        /// objects in the collection.  Please refer to IOrm.InsertAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert</param>
        /// <returns>Number of items inserted</returns>
        /// <exception cref="OrmDuplicateDataException">The any item already exists in
        /// the database</exception>
        public static int InsertAll(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Inserts all objects to the database asynchronously.  This will generate INSERTs for
        /// all objects in the collection.  Please refer to IOrm.InsertAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert</param>
        /// <returns>Number of items inserted</returns>
        /// <exception cref="OrmDuplicateDataException">The any item already exists in
        /// the database</exception>
        public static Task<int> InsertAllAsync(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts all objects to the database.  This will generate INSERTs for all
        /// objects in the collection.  Please refer to IOrm.InsertAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items inserted</returns>
        /// <exception cref="OrmDuplicateDataException">The any item already exists in
        /// the database</exception>
        public static int InsertAll(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The items are projected to their RecordData objects, so the orm works on the same
            // record instances the Role objects hold.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts all objects to the database asynchronously.  This will generate INSERTs for
        /// all objects in the collection.  Please refer to IOrm.InsertAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items inserted</returns>
        /// <exception cref="OrmDuplicateDataException">The any item already exists in
        /// the database</exception>
        public static Task<int> InsertAllAsync(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The projection runs at call time, before the orm's task starts. A null element fails
            // right away rather than inside the task.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all objects in the database.  This will generate UPDATEs for all
        /// objects in the collection.  Please refer to IOrm.UpdateAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to update</param>
        /// <returns>Number of items updated</returns>
        public static int UpdateAll(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Updates all objects in the database asynchronously.  This will generate UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.UpdateAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to update</param>
        /// <returns>Number of items updated</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Updates all objects in the database.  This will generate UPDATEs for all
        /// objects in the collection.  Please refer to IOrm.UpdateAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to update</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items updated</returns>
        public static int UpdateAll(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Each item's RecordData is handed over and not copied, so any keys the orm writes
            // land on the items themselves.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates all objects in the database asynchronously.  This will generate UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.UpdateAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to update</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items updated</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // The records are projected at call time and the orm's task is returned directly.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all objects in the database depending on whether each
        /// object already exists in the database.  This will generate INSERTs or UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.InsertOrUpdateAll for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert or update</param>
        /// <returns>Number of items inserted or updated</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Inserts or updates all objects in the database depending on whether each
        /// object already exists in the database asynchronously.  This will generate INSERTs or UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.InsertOrUpdateAll for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert or update</param>
        /// <returns>Number of items inserted or updated</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Role> items)
        {
            // Forwards with a null field list.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Inserts or updates all objects in the database depending on whether each
        /// object already exists in the database.  This will generate INSERTs or UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.InsertOrUpdateAll for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert or update</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items inserted or updated</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Whether each item is inserted or updated is decided by the orm, one item at a time.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates all objects in the database depending on whether each
        /// object already exists in the database asynchronously.  This will generate INSERTs or UPDATEs for
        /// all objects in the collection.  Please refer to IOrm.InsertOrUpdateAll for
        /// general information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to insert or update</param>
        /// <param name="fieldIndexes">List of fields to save</param>
        /// <returns>Number of items inserted or updated</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Role> items, IEnumerable<RoleFieldIndex> fieldIndexes)
        {
            // Asynchronous form of InsertOrUpdateAll.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes all objects from the database.  This will generate DELETEs for all
        /// objects in the collection.  Please refer to IOrm.DeleteAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to delete</param>
        /// <returns>Number of items deleted</returns>
        public static int DeleteAll(IOrm orm, IList<Role> items)
        {
            // There is no field list because a delete needs only the keys.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Deletes all objects from the database asynchronously.  This will generate DELETEs for
        /// all objects in the collection.  Please refer to IOrm.DeleteAll for general
        /// information.
        /// </summary>
        /// <param name="orm">IOrm interface</param>
        /// <param name="items">Objects to delete</param>
        /// <returns>Number of items deleted</returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<Role> items)
        {
            // The items are projected to their records at call time.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// The orm takes field indexes as ints, so RoleFieldIndex values must equal the field
        /// positions.
        /// </summary>
        private static int CastFieldIndexToInt(RoleFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Used as a method group for ConvertAll when a list of items is handed to the orm.
        /// </summary>
        private static RecordData GetRecordData(Role item)
        {
            return item.RecordData;
        }
    }
}
