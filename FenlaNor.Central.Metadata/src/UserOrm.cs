using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.Central.Metadata {
	#region Entity Orm Methods Extension

	/// <summary>
	/// Provides Orm operations for the <see cref="User"/> entity
	/// </summary>
	public static class UserOrm {
		#region Find/Select

		/// <inheritdoc cref="Find(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, int, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static bool Find(this User item, IOrm orm, int userId, bool mustBeFound) {
			// Passing null for the field indexes selects every column, as the full overload's
			// parameter documentation states.
			return Find(item, orm, userId, mustBeFound, null);
		}

		/// <inheritdoc cref="FindAsync(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, int, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> FindAsync(this User item, IOrm orm, int userId, bool mustBeFound) {
			return FindAsync(item, orm, userId, mustBeFound, null);
		}

		/// <summary>
		/// Finds an entry by its key, and then fills this object with the data
		/// </summary>
		/// <param name="item">Item being found</param>
		/// <param name="orm">ORM to use to find</param>
		/// <param name="userId">Specific User Id being searched for</param>
		/// <param name="mustBeFound">When true an exception is thrown if not found</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns</param>
		/// <returns><c>true</c> if found, <c>false</c> otherwise</returns>
		public static bool Find(this User item, IOrm orm, int userId, bool mustBeFound, IEnumerable<UserFieldIndex> fieldIndexes) {
			// Save initial key in case not found
			int savedUserId; item.GetKey(out savedUserId);
			// The lookup key is written into the item before selecting, because Select reads the
			// key from the item's own record data rather than taking it as an argument.
			item.SetKey(userId);

			// The selected columns overwrite this item's record data in place, so a successful
			// call leaves the item holding the stored row for userId.
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}

			// Only the key is put back. Any columns Select may already have written stay as they
			// are, so the item is not a full snapshot of its state before the call.
			item.SetKey(savedUserId); // restore original key on failure
			return false;
		}

		/// <inheritdoc cref="Find(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, int, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static async Task<bool> FindAsync(this User item, IOrm orm, int userId, bool mustBeFound, IEnumerable<UserFieldIndex> fieldIndexes) {
			// Save initial key in case not found
			int savedUserId; item.GetKey(out savedUserId);
			// This follows the same order as Find: the key must be set before the awaited select,
			// because the select reads it from the item.
			item.SetKey(userId);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}

			// This restores just the key, as in Find. If the item is shared while the await is
			// pending, other code can see the lookup key on it until this line runs.
			item.SetKey(savedUserId); // restore original key on failure
			return false;
		}

		/// <inheritdoc cref="Select(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static bool Select(this User item, IOrm orm, bool mustBeFound) {
			// Passing null here asks the ORM for all columns of the row.
			return Select(item, orm, mustBeFound, null);
		}

		/// <inheritdoc cref="SelectAsync(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> SelectAsync(this User item, IOrm orm, bool mustBeFound) {
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Selects the matching item from the metadata storage, and then fills this object with the data
		/// </summary>
		/// <param name="item">Item being found</param>
		/// <param name="orm">ORM to use to select</param>
		/// <param name="mustBeFound">When true an exception is thrown if not found</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns, pass <c>null</c> to select all columns</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
		public static bool Select(this User item, IOrm orm, bool mustBeFound, IEnumerable<UserFieldIndex> fieldIndexes) {
			// The table is named by the literal "User", while FindAll names its table through
			// UserMetadata.Invariant. Both names must be renamed together if the table changes.
			return orm.Select(item.RecordData, mustBeFound, "User", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="Select(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, bool, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> SelectAsync(this User item, IOrm orm, bool mustBeFound, IEnumerable<UserFieldIndex> fieldIndexes) {
			// This uses the same table literal and null handling as the blocking Select.
			return orm.SelectAsync(item.RecordData, mustBeFound, "User", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion // Find/Select

		#region Insert/Update/InsertOrUpdate

		/// <inheritdoc cref="AddNew(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static void AddNew(this User item, IOrm orm) {
			// Passing null for the field indexes inserts every column.
			AddNew(item, orm, null);
		}

		/// <inheritdoc cref="AddNewAsync(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task AddNewAsync(this User item, IOrm orm) {
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Adds a new metadata object to the storage provided by the ORM implementation
		/// </summary>
		/// <param name="item">Item being added</param>
		/// <param name="orm">ORM to use to add new item</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns</param>
		public static void AddNew(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			// Each field index is sent as its enum's integer value, so a UserFieldIndex value must
			// equal that field's position in the record.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="AddNew(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static async Task AddNewAsync(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			// This awaits the insert so that an exception from the ORM comes out of the returned
			// task.
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="Update(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static bool Update(this User item, IOrm orm) {
			return Update(item, orm, null);
		}

		/// <inheritdoc cref="UpdateAsync(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> UpdateAsync(this User item, IOrm orm) {
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Updates metadata item that already exists in the metadata storage provided by the ORM implementation with new data contained in this object
		/// </summary>
		/// <param name="item">Item being updated</param>
		/// <param name="orm">ORM to use to update</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
		public static bool Update(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			// The row to update is found by the key already held in the item's record data, so
			// that key must be set before the call.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="Update(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> UpdateAsync(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="InsertOrUpdate(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static bool InsertOrUpdate(this User item, IOrm orm) {
			return InsertOrUpdate(item, orm, null);
		}

		/// <inheritdoc cref="InsertOrUpdateAsync(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> InsertOrUpdateAsync(this User item, IOrm orm) {
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts a new or updates an existing item in the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="item">Item being inserted or updated</param>
		/// <param name="orm">ORM to use to insert or update</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
		public static bool InsertOrUpdate(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			// Whether this inserts or updates is left to the ORM, based on the key held in the
			// item.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="InsertOrUpdate(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<bool> InsertOrUpdateAsync(this User item, IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		#endregion // Insert/Update/InsertOrUpdate

		#region Delete

		/// <summary>
		/// Deletes the referenced metadata item from the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="item">Item being deleted</param>
		/// <param name="orm">ORM to use to delete</param>
		/// <param name="mustSucceed">When <c>true</c> the transaction <b>must</b> succeed; otherwise an exception will be thrown</param>
		/// <returns><c>true</c> if item successfully deleted; otherwise <c>false</c></returns>
		public static bool Delete(this User item, IOrm orm, bool mustSucceed) {
			// With mustSucceed set to false, a failed delete returns false instead of throwing.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <inheritdoc cref="Delete(FenlaNor.Central.Metadata.User, DalneTor.Metadata.IOrm, bool)"/>
		public static Task<bool> DeleteAsync(this User item, IOrm orm, bool mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes the metadata item identified by key from the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="orm">ORM to use to delete</param>
		/// <param name="userId">Specific User Id being targeted</param>
		/// <param name="mustSucceed">When <c>true</c> the transaction <b>must</b> succeed; otherwise an exception will be thrown</param>
		/// <returns><c>true</c> if item successfully deleted; otherwise <c>false</c></returns>
		public static bool Delete(IOrm orm, int userId, bool mustSucceed) {
			// A new, empty record is enough for a delete, because only the key needs a value.
			// Every other column keeps its metadata default.
			var item = new User();
			item.SetKey(userId);
			return item.Delete(orm, mustSucceed);
		}

		/// <inheritdoc cref="Delete(DalneTor.Metadata.IOrm, int, bool)"/>
		public static Task<bool> DeleteAsync(IOrm orm, int userId, bool mustSucceed) {
			// The task is returned without awaiting it, so the temporary item stays alive only
			// through the ORM call's own reference to it.
			var item = new User();
			item.SetKey(userId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion // Delete

		#region Primary Key Handling

		/// <summary>
		/// Set object's primary key field(s) to provided values
		/// </summary>
		/// <param name="item">Item being created using the key</param>
		/// <param name="userId">Specific User Id being targeted</param>
		public static void SetKey(this User item, int userId) {
			// User has a single key column, so setting the key and setting UserId are the same
			// operation.
			item.UserId = userId;
		}

		/// <summary>
		/// Gets the primary key field(s) from object as values
		/// </summary>
		/// <param name="item">Item containing key being obtained</param>
		/// <param name="userId">Specific User Id being targeted</param>
		public static void GetKey(this User item, out int userId) {
			userId = item.UserId;
		}

		#endregion // Primary Key Handling

		#region Bulk Operations

		/// <inheritdoc cref="FindAll(DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, string, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, int, bool)"/>
		public static User[] FindAll(IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<UserFieldIndex> orderByFieldIndexes, int topLimitCount) {
			// This overload does not ask for distinct rows.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <inheritdoc cref="FindAll(DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, string, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, int, bool)"/>
		public static Task<User[]> FindAllAsync(IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<UserFieldIndex> orderByFieldIndexes, int topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// <para>Finds all metadata items matching the requested criteria, which are then transformed as instances of <see cref="User"/> before being returned.</para>
		/// <para>The <em>sqlCondition</em> parameter specifies the search condition, specified as a composition of logical and relational operations.</para>
		/// <para>The <em>orderByFieldIndexes</em> parameter specifies which table fields the results are to be sorted by, can be <c>null</c> to not define an order. Will be sorted ascending.</para>
		/// <para>The <em>topLimitCount</em> parameter specifies the maximum number of results to return. <c>0</c> means 'all values'</para>
		/// </summary>
		/// <param name="orm">ORM to use to find</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns, can be <c>null</c> to get all fields</param>
		/// <param name="sqlCondition">Query condition</param>
		/// <param name="orderByFieldIndexes">Order results by fields, can be <c>null</c> to get unordered</param>
		/// <param name="topLimitCount">Number of items to limit search results to, 0 for all values</param>
		/// <param name="distinct">When <c>true</c> all results will be distinct</param>
		/// <returns>Array of <see cref="User"/></returns>
		public static User[] FindAll(IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<UserFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			// A topLimitCount of 0 returns every matching row, and a null orderByFieldIndexes
			// leaves the order unspecified.
			return
				orm.ReadAll(UserMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)
				.ConvertAll(User.Create);
		}

		/// <inheritdoc cref="FindAll(DalneTor.Metadata.IOrm, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, string, System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex}, int, bool)"/>
		public static async Task<User[]> FindAllAsync(IOrm orm, IEnumerable<UserFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<UserFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			// The parentheses make the await finish before ConvertAll runs on the array that comes
			// back.
			return (await orm.ReadAllAsync(UserMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct))
				.ConvertAll(User.Create);
		}

		/// <inheritdoc cref="InsertAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static int InsertAll(IOrm orm, IList<User> items) {
			return InsertAll(orm, items, null);
		}

		/// <inheritdoc cref="InsertAllAsync(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> InsertAllAsync(IOrm orm, IList<User> items) {
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts multiple new items into the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="orm">ORM to use to insert</param>
		/// <param name="items">Items to insert</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns, can be <c>null</c> to get all fields</param>
		/// <returns>Number of items inserted, 0 if none inserted</returns>
		public static int InsertAll(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			// The users are unwrapped to their own RecordData objects, so any changes the ORM
			// writes back to those records show through the User instances passed in.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="InsertAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> InsertAllAsync(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="UpdateAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static int UpdateAll(IOrm orm, IList<User> items) {
			return UpdateAll(orm, items, null);
		}

		/// <inheritdoc cref="UpdateAllAsync(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<User> items) {
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Updates multiple existing items in the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="orm">ORM to use to update</param>
		/// <param name="items">Items to update</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns, can be <c>null</c> to update all fields</param>
		/// <returns>Number of items updated, 0 if none updated</returns>
		public static int UpdateAll(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			// Each item's key decides which row it updates, and the returned count may be lower
			// than items.Count.
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="UpdateAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="InsertOrUpdateAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static int InsertOrUpdateAll(IOrm orm, IList<User> items) {
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <inheritdoc cref="InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<User> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts multiple new, or updates multiple existing items in the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="orm">ORM to use to update</param>
		/// <param name="items">Items to update</param>
		/// <param name="fieldIndexes">Set of fields to target specific columns, can be <c>null</c> to update all fields</param>
		/// <returns>Number of items inserted or updated, 0 if none inserted nor updated</returns>
		public static int InsertOrUpdateAll(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			// The returned count covers inserted and updated rows together, with no way to tell
			// them apart.
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <inheritdoc cref="InsertOrUpdateAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User},System.Collections.Generic.IEnumerable{FenlaNor.Central.Metadata.UserFieldIndex})"/>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<User> items, IEnumerable<UserFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes multiple existing items from the metadata storage provided by the ORM implementation
		/// </summary>
		/// <param name="orm">ORM to use to delete</param>
		/// <param name="items">Items to delete</param>
		/// <returns>Number of items deleted, 0 if none deleted</returns>
		public static int DeleteAll(IOrm orm, IList<User> items) {
			// Rows are matched by the key held in each item's record data.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		/// <inheritdoc cref="DeleteAll(DalneTor.Metadata.IOrm,System.Collections.Generic.IList{FenlaNor.Central.Metadata.User})"/>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<User> items) {
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#endregion // Bulk Operations

		#region Internal Operation Methods

		/// <summary>
		/// This is a plain enum-to-int cast, so the enum's numbering must match the field order the
		/// ORM uses.
		/// </summary>
		private static int CastFieldIndexToInt(UserFieldIndex index) {
			return (int)index;
		}

		/// <summary>
		/// Method-group converter used by the bulk operations.
		/// </summary>
		private static RecordData GetRecordData(User item) {
			return item.RecordData;
		}

		#endregion // Internal Operation Methods
	}

	#endregion // Entity Orm Methods Extension
}
