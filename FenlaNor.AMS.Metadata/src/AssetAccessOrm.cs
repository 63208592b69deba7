using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// ORM methods for <see cref="AssetAccess"/>.
	/// </summary>
	public static class AssetAccessOrm
	{
		/// <overloads>
		/// Finds the <see cref="AssetAccess"/> in the database with the specified key.
		/// </overloads>
		/// <summary>
		/// Finds the <see cref="AssetAccess"/> in the database with the specified key.
		/// </summary>
		/// <param name="item">The item to fill with the asset access.</param>
		/// <param name="orm">The ORM into which to find.</param>
		/// <param name="assetAccessId">The key to find.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static bool Find(this AssetAccess item, IOrm orm, int assetAccessId, bool mustBeFound)
		{
			// A null field list means no restriction on fields. The cast picks the overload that
			// takes a field list, so this call does not resolve back to itself.
			return Find(item, orm, assetAccessId, mustBeFound, null);
		}

		/// <summary>
		/// Finds the <see cref="AssetAccess"/> in the database with the specified key.
		/// </summary>
		/// <param name="item">The item to fill with the asset access.</param>
		/// <param name="orm">The ORM into which to find.</param>
		/// <param name="assetAccessId">The key to find.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static Task<bool> FindAsync(this AssetAccess item, IOrm orm, int assetAccessId, bool mustBeFound)
		{
			// The null cast chooses the field-list overload rather than this one, which would
			// otherwise recurse.
			return FindAsync(item, orm, assetAccessId, mustBeFound, null);
		}

		/// <summary>
		/// Finds the <see cref="AssetAccess"/> in the database with the specified key.
		/// </summary>
		/// <param name="item">The item to fill with the asset access.</param>
		/// <param name="orm">The ORM into which to find.</param>
		/// <param name="assetAccessId">The key to find.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <param name="fieldIndexes">The fields to select.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static bool Find(this AssetAccess item, IOrm orm, int assetAccessId, bool mustBeFound, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The current key is saved first because SetKey overwrites it and the item is reused
			// as the query target.
			int savedAssetAccessId; item.GetKey(out savedAssetAccessId);
			// Select reads its key from the item itself, so the requested key has to be written
			// into the item before the call.
			item.SetKey(assetAccessId);
			// On a hit, the item keeps the new key along with the loaded fields.
			if(item.Select(orm, mustBeFound, fieldIndexes))
				return(true);
			// On a miss, only the key is put back. Other fields may already have been overwritten
			// by the select, which is why the remarks call the contents indeterminate. If Select
			// throws, this line does not run and the item keeps the requested key.
			item.SetKey(savedAssetAccessId);
			return(false);
		}

		/// <summary>
		/// Finds the <see cref="AssetAccess"/> in the database with the specified key.
		/// </summary>
		/// <param name="item">The item to fill with the asset access.</param>
		/// <param name="orm">The ORM into which to find.</param>
		/// <param name="assetAccessId">The key to find.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <param name="fieldIndexes">The fields to select.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static async Task<bool> FindAsync(this AssetAccess item, IOrm orm, int assetAccessId, bool mustBeFound, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Same save, set, select and restore sequence as the synchronous Find. The saved key
			// lives in a local across the await.
			int savedAssetAccessId; item.GetKey(out savedAssetAccessId);
			item.SetKey(assetAccessId);
			// If the awaited select faults, the restore below is skipped and the item keeps the
			// requested key.
			if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return(true);
			// Restores only the key on a miss. Fields touched by the select are not rolled back.
			item.SetKey(savedAssetAccessId);
			return(false);
		}

		/// <overloads>
		/// Selects the item from the database, using the primary key field values in the specified object.
		/// </overloads>
		/// <summary>
		/// Selects the item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to use for the key and also fill with the asset access.</param>
		/// <param name="orm">The ORM into which to select.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static bool Select(this AssetAccess item, IOrm orm, bool mustBeFound)
		{
			// The null cast routes this call to the overload that takes a field list, with no
			// field restriction.
			return Select(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Selects the item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to use for the key and also fill with the asset access.</param>
		/// <param name="orm">The ORM into which to select.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static Task<bool> SelectAsync(this AssetAccess item, IOrm orm, bool mustBeFound)
		{
			// Passes a null field list so all fields are selected.
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Selects the item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to use for the key and also fill with the asset access.</param>
		/// <param name="orm">The ORM into which to select.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <param name="fieldIndexes">The fields to select.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static bool Select(this AssetAccess item, IOrm orm, bool mustBeFound, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The key is taken from the fields already set on the item. NullableConvertAll turns
			// the enum list into the int positions the ORM expects, and a null list is passed on
			// as null. The string literal names the record set in this call, whereas FindAll
			// passes AssetAccessMetadata.Invariant.
			return orm.Select(item.RecordData, mustBeFound, "AssetAccess", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Selects the item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to use for the key and also fill with the asset access.</param>
		/// <param name="orm">The ORM into which to select.</param>
		/// <param name="mustBeFound">Whether the item must be found.</param>
		/// <param name="fieldIndexes">The fields to select.</param>
		/// <returns>Whether the <see cref="AssetAccess"/> was found.</returns>
		/// <remarks>
		/// If the asset access is not found, the contents of <paramref name="item"/> are indeterminate.
		/// </remarks>
		public static Task<bool> SelectAsync(this AssetAccess item, IOrm orm, bool mustBeFound, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Asynchronous counterpart of Select, with the same key source, null handling and
			// record-set name.
			return orm.SelectAsync(item.RecordData, mustBeFound, "AssetAccess", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Adds a new item to the database, using the field values in the specified object.
		/// </overloads>
		/// <summary>
		/// Adds a new item to the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <param name="orm">The ORM into which to add.</param>
		public static void AddNew(this AssetAccess item, IOrm orm)
		{
			// A null field list is passed so the insert covers all fields.
			AddNew(item, orm, null);
		}

		/// <summary>
		/// Adds a new item to the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <param name="orm">The ORM into which to add.</param>
		public static Task AddNewAsync(this AssetAccess item, IOrm orm)
		{
			// A null field list is passed so the insert covers all fields.
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Adds a new item to the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <param name="orm">The ORM into which to add.</param>
		/// <param name="fieldIndexes">The fields to insert.</param>
		public static void AddNew(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Inserts the item's RecordData with only the listed fields, or with all fields when
			// the list is null.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Adds a new item to the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <param name="orm">The ORM into which to add.</param>
		/// <param name="fieldIndexes">The fields to insert.</param>
		public static async Task AddNewAsync(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Awaited so the task completes only after the insert finishes. Exceptions from the
			// insert surface through the returned task.
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Updates an existing item in the database, using the field values in the specified object.
		/// </overloads>
		/// <summary>
		/// Updates an existing item in the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static bool Update(this AssetAccess item, IOrm orm)
		{
			// Routes to the field-list overload with null, which updates every field.
			return Update(item, orm, null);
		}

		/// <summary>
		/// Updates an existing item in the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static Task<bool> UpdateAsync(this AssetAccess item, IOrm orm)
		{
			// Routes to the field-list overload with null, which updates every field.
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Updates an existing item in the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static bool Update(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The row is matched by the key held in the item. The result tells whether a matching
			// row was found.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates an existing item in the database, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static Task<bool> UpdateAsync(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Asynchronous update. The row is matched by the item's key, and only the listed
			// fields change when a list is given.
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Either updates an existing item in the database or adds a new item, using the field values in the specified object.
		/// </overloads>
		/// <summary>
		/// Either updates an existing item in the database or adds a new item, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update or add.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <returns><c>true</c> if the item was updated, or <c>false</c> if it was added.</returns>
		public static bool InsertOrUpdate(this AssetAccess item, IOrm orm)
		{
			// A null field list covers all fields for both the insert and the update paths.
			return InsertOrUpdate(item, orm, null);
		}

		/// <summary>
		/// Either updates an existing item in the database or adds a new item, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update or add.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <returns><c>true</c> if the item was updated, or <c>false</c> if it was added.</returns>
		public static Task<bool> InsertOrUpdateAsync(this AssetAccess item, IOrm orm)
		{
			// A null field list covers all fields for both the insert and the update paths.
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Either updates an existing item in the database or adds a new item, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update or add.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns><c>true</c> if the item was updated, or <c>false</c> if it was added.</returns>
		public static bool InsertOrUpdate(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The ORM makes the choice between insert and update. True means an existing row was
			// updated, false means a new row was added.
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Either updates an existing item in the database or adds a new item, using the field values in the specified object.
		/// </summary>
		/// <param name="item">The item to update or add.</param>
		/// <param name="orm">The ORM into which to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns><c>true</c> if the item was updated, or <c>false</c> if it was added.</returns>
		public static Task<bool> InsertOrUpdateAsync(this AssetAccess item, IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Asynchronous form of the same insert-or-update choice, with the same meaning for
			// true and false.
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Deletes an existing item from the database, using the primary key field values in the specified object.
		/// </overloads>
		/// <summary>
		/// Deletes an existing item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to delete.</param>
		/// <param name="orm">The ORM into which to delete.</param>
		/// <param name="mustSucceed">Whether the item must exist in the database.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static bool Delete(this AssetAccess item, IOrm orm, bool mustSucceed)
		{
			// Only the key fields of the item identify the row to delete. With mustSucceed set,
			// the item is required to exist.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes an existing item from the database, using the primary key field values in the specified object.
		/// </summary>
		/// <param name="item">The item to delete.</param>
		/// <param name="orm">The ORM into which to delete.</param>
		/// <param name="mustSucceed">Whether the item must exist in the database.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static Task<bool> DeleteAsync(this AssetAccess item, IOrm orm, bool mustSucceed)
		{
			// Asynchronous delete keyed by the item's primary key.
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <overloads>
		/// Deletes an existing item from the database, using the primary key field values specified.
		/// </overloads>
		/// <summary>
		/// Deletes an existing item from the database, using the primary key field values specified.
		/// </summary>
		/// <param name="orm">The ORM into which to delete.</param>
		/// <param name="assetAccessId">The key to delete.</param>
		/// <param name="mustSucceed">Whether the item must exist in the database.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static bool Delete(IOrm orm, int assetAccessId, bool mustSucceed)
		{
			// A throwaway item is built here only to carry the key. Its other fields keep their
			// defaults and do not take part in the delete.
			var item = new AssetAccess();
			// The key must be set before Delete, because Delete reads it from the item.
			item.SetKey(assetAccessId);
			// Delegates to the instance Delete, so the mustSucceed behaviour stays identical.
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Deletes an existing item from the database, using the primary key field values specified.
		/// </summary>
		/// <param name="orm">The ORM into which to delete.</param>
		/// <param name="assetAccessId">The key to delete.</param>
		/// <param name="mustSucceed">Whether the item must exist in the database.</param>
		/// <returns><c>true</c> if the item was found, or <c>false</c> if not.</returns>
		public static Task<bool> DeleteAsync(IOrm orm, int assetAccessId, bool mustSucceed)
		{
			// A throwaway item carries only the key. None of its other fields matter.
			var item = new AssetAccess();
			// The key is set before DeleteAsync reads it from the item.
			item.SetKey(assetAccessId);
			// The task is returned directly without awaiting, so faults surface to the caller
			// through it.
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Sets the key fields of the item.
		/// </summary>
		/// <param name="item">The item whose primary key to set.</param>
		/// <param name="assetAccessId">The key value to set.</param>
		public static void SetKey(this AssetAccess item, int assetAccessId)
		{
			// This is the single key field. Find, Select and Delete all rely on it to locate the
			// row.
			item.AssetAccessId = assetAccessId;
		}

		/// <summary>
		/// Gets the key fields of the item.
		/// </summary>
		/// <param name="item">The item whose primary key to get.</param>
		/// <param name="assetAccessId">The key value to get.</param>
		public static void GetKey(this AssetAccess item, out int assetAccessId)
		{
			// Used by Find to save the key so it can be restored after a miss.
			assetAccessId = item.AssetAccessId;
		}

		/// <param name="orm">The ORM instance.</param>
		/// <param name="fieldIndexes">The field indexes to select (or <c>null</c> to select all).</param>
		/// <param name="sqlCondition">The condition or <c>null</c> for none.</param>
		/// <param name="orderByFieldIndexes">A collection of field indexes by which to sort the rows (or <c>null</c> for none).</param>
		/// <param name="topLimitCount">A count to limit the number of top rows retrieved, if supported.</param>
		/// <returns>Returns an array of retrieved records.</returns>
		public static AssetAccess[] FindAll(IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<AssetAccessFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			// Routes to the overload taking a distinct flag, with false, so a plain SELECT is
			// used.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <param name="orm">The ORM instance.</param>
		/// <param name="fieldIndexes">The field indexes to select (or <c>null</c> to select all).</param>
		/// <param name="sqlCondition">The condition or <c>null</c> for none.</param>
		/// <param name="orderByFieldIndexes">A collection of field indexes by which to sort the rows (or <c>null</c> for none).</param>
		/// <param name="topLimitCount">A count to limit the number of top rows retrieved, if supported.</param>
		/// <returns>Returns an array of retrieved records.</returns>
		public static Task<AssetAccess[]> FindAllAsync(IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssetAccessFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			// Routes to the async overload taking a distinct flag, with false, so a plain SELECT
			// is used.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <param name="orm">The ORM instance.</param>
		/// <param name="fieldIndexes">The field indexes to select (or <c>null</c> to select all).</param>
		/// <param name="sqlCondition">The condition or <c>null</c> for none.</param>
		/// <param name="orderByFieldIndexes">A collection of field indexes by which to sort the rows (or <c>null</c> for none).</param>
		/// <param name="topLimitCount">A count to limit the number of top rows retrieved, if supported.</param>
		/// <param name="distinct">Whether to use a SELECT DISTINCT instead of just SELECT.</param>
		/// <returns>Returns an array of retrieved records.</returns>
		public static AssetAccess[] FindAll(IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssetAccessFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Both field lists are converted to int positions, and a null list stays null. The
			// sqlCondition string is passed through unchanged. Each returned record is wrapped by
			// AssetAccess.Create, so the array has one item per row in the order the ORM returns
			// them.
			return Utilities.ConvertAll(orm.ReadAll(AssetAccessMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssetAccess.Create);
		}

		/// <param name="orm">The ORM instance.</param>
		/// <param name="fieldIndexes">The field indexes to select (or <c>null</c> to select all).</param>
		/// <param name="sqlCondition">The condition or <c>null</c> for none.</param>
		/// <param name="orderByFieldIndexes">A collection of field indexes by which to sort the rows (or <c>null</c> for none).</param>
		/// <param name="topLimitCount">A count to limit the number of top rows retrieved, if supported.</param>
		/// <param name="distinct">Whether to use a SELECT DISTINCT instead of just SELECT.</param>
		/// <returns>Returns an array of retrieved records.</returns>
		public static async Task<AssetAccess[]> FindAllAsync(IOrm orm, IEnumerable<AssetAccessFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssetAccessFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The read is awaited before the rows are wrapped by AssetAccess.Create. The same null
			// and ordering rules apply as in the synchronous FindAll.
			return Utilities.ConvertAll(await orm.ReadAllAsync(AssetAccessMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssetAccess.Create);
		}

		/// <overloads>
		/// Inserts a set of items in one batch.
		/// </overloads>
		/// <summary>
		/// Inserts a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert.</param>
		/// <returns>The count of items that were actually inserted.</returns>
		public static int InsertAll(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list means all fields are inserted for every item.
			return InsertAll(orm, items, null);
		}

		/// <summary>
		/// Inserts a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert.</param>
		/// <returns>The count of items that were actually inserted.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list means all fields are inserted for every item.
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert.</param>
		/// <param name="fieldIndexes">The fields to insert.</param>
		/// <returns>The count of items that were actually inserted.</returns>
		public static int InsertAll(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Items are mapped to their RecordData before the batch call. The returned count comes
			// from the ORM and may be smaller than items.Count.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert.</param>
		/// <param name="fieldIndexes">The fields to insert.</param>
		/// <returns>The count of items that were actually inserted.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The same mapping to RecordData is done before the asynchronous batch insert.
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Updates a set of items in one batch.
		/// </overloads>
		/// <summary>
		/// Updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The count of items that were actually updated.</returns>
		public static int UpdateAll(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list means every field is updated on each item.
			return UpdateAll(orm, items, null);
		}

		/// <summary>
		/// Updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The count of items that were actually updated.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list means every field is updated on each item.
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>The count of items that were actually updated.</returns>
		public static int UpdateAll(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Each row is matched by its item's key. The count reports how many rows were actually
			// updated.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>The count of items that were actually updated.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Asynchronous batch update with the same key matching and count rules.
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Inserts or updates a set of items in one batch.
		/// </overloads>
		/// <summary>
		/// Inserts or updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert or update.</param>
		/// <returns>The count of items that were actually inserted or updated.</returns>
		public static int InsertOrUpdateAll(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list covers all fields.
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>
		/// Inserts or updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert or update.</param>
		/// <returns>The count of items that were actually inserted or updated.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssetAccess> items)
		{
			// A null field list covers all fields.
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts or updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert or update.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>The count of items that were actually inserted or updated.</returns>
		public static int InsertOrUpdateAll(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// The ORM decides per item whether to insert or update. The count covers both cases.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts or updates a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to insert or update.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>The count of items that were actually inserted or updated.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssetAccess> items, IEnumerable<AssetAccessFieldIndex> fieldIndexes)
		{
			// Asynchronous form of the batch insert-or-update.
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <overloads>
		/// Deletes a set of items in one batch.
		/// </overloads>
		/// <summary>
		/// Deletes a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to delete.</param>
		/// <returns>The count of items that were actually deleted.</returns>
		public static int DeleteAll(IOrm orm, IList<AssetAccess> items)
		{
			// Only each item's key selects the row to delete. The count may be lower than
			// items.Count when rows are already gone.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Deletes a set of items in one batch.
		/// </summary>
		/// <param name="orm">The ORM to use.</param>
		/// <param name="items">The items to delete.</param>
		/// <returns>The count of items that were actually deleted.</returns>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<AssetAccess> items)
		{
			// Asynchronous batch delete with the same key-only matching.
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// The numeric value of the enum is used as the field position, so enum values must match
		/// the field order in the metadata.
		/// </summary>
		private static int CastFieldIndexToInt(AssetAccessFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as a converter for the batch calls, which accept RecordData rather than
		/// AssetAccess.
		/// </summary>
		private static RecordData GetRecordData(AssetAccess item)
		{
			return item.RecordData;
		}
	}
}
