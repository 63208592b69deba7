using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Defines static methods extending the <see cref="LayoutFieldHistory"/> type that can be used to perform object-relational mapping for the <see cref="LayoutFieldHistory"/> type.</summary>
	public static class LayoutFieldHistoryOrm
	{
		#region Find

		/// <summary>Loads the specified item from the database; specifically, this method calls <see cref="SetKey"/> to set the item's key to the specified value, and then calls <see cref="Select(LayoutFieldHistory, IOrm, bool)"/> to simply query the database. However, if the item could not be found, the key of the <paramref name="item"/> is reset to its original value before this method returns. Returns true if the item could be found, false otherwise.</summary>
		public static bool Find(this LayoutFieldHistory item, IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustBeFound)
		{
			// Passing null as the field list makes this the whole-record form of Find. All restore
			// rules of the full overload still apply.
			return Find(item, orm, layoutFieldHistoryId, layoutId, fieldId, mustBeFound, null);
		}

		/// <summary>Asynchronously loads the specified item from the database; specifically, this method calls <see cref="SetKey"/> to set the item's key to the specified value, and then calls <see cref="SelectAsync(LayoutFieldHistory, IOrm, bool)"/> to simply query the database. However, if the item could not be found, the key of the <paramref name="item"/> is reset to its original value before this method returns. Returns true if the item could be found, false otherwise.</summary>
		public static Task<bool> FindAsync(this LayoutFieldHistory item, IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustBeFound)
		{
			// Passing null as the field list makes this the whole-record async Find, with the same
			// key-restore behaviour.
			return FindAsync(item, orm, layoutFieldHistoryId, layoutId, fieldId, mustBeFound, null);
		}

		/// <summary>Loads just the specified fields of the specified item from the database; specifically, this method calls <see cref="SetKey"/> to set the item's key to the specified value, and then calls <see cref="Select(LayoutFieldHistory, IOrm, bool, IEnumerable{LayoutFieldHistoryFieldIndex})"/> to simply query the database. However, if the item could not be found, the key of the <paramref name="item"/> is reset to its original value before this method returns. Returns true if the item could be found, false otherwise.</summary>
		public static bool Find(this LayoutFieldHistory item, IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustBeFound, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The three saved key parts are what get written back if the lookup fails, so they
			// must be read before SetKey overwrites them.
			Int32 savedLayoutFieldHistoryId, savedLayoutId, savedFieldId;
			GetKey(item, out savedLayoutFieldHistoryId, out savedLayoutId, out savedFieldId);

			SetKey(item, layoutFieldHistoryId, layoutId, fieldId);

			// Only a false return restores the old key. If the select throws, for example when
			// mustBeFound is true and no row matches, the item keeps the new key.
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			// The restore puts back only the key. Any other state the failed select may have
			// touched on the item is not reverted here.
			SetKey(item, savedLayoutFieldHistoryId, savedLayoutId, savedFieldId);
			return false;
		}

		/// <summary>Asynchronously loads just the specified fields of the specified item from the database; specifically, this method calls <see cref="SetKey"/> to set the item's key to the specified value, and then calls <see cref="SelectAsync(LayoutFieldHistory, IOrm, bool, IEnumerable{LayoutFieldHistoryFieldIndex})"/> to simply query the database. However, if the item could not be found, the key of the <paramref name="item"/> is reset to its original value before this method returns. Returns true if the item could be found, false otherwise.</summary>
		public static async Task<bool> FindAsync(this LayoutFieldHistory item, IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustBeFound, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// This mirrors the synchronous Find. The key is captured before the first await, so
			// the saved values are the ones the item had when the call began.
			Int32 savedLayoutFieldHistoryId, savedLayoutId, savedFieldId;
			GetKey(item, out savedLayoutFieldHistoryId, out savedLayoutId, out savedFieldId);

			SetKey(item, layoutFieldHistoryId, layoutId, fieldId);

			// The restore after this await runs only when the select completes with false. A
			// faulted task skips it and leaves the requested key on the item.
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedLayoutFieldHistoryId, savedLayoutId, savedFieldId);
			return false;
		}

		#endregion

		#region Select

		/// <summary>Loads all the fields of the specified item from the database by querying its record in the database based on the item's key. This method actually just calls <see cref="IOrm.Select(RecordData, bool, string, IEnumerable{Int32})"/>. Returns true if the item could be found, false otherwise; optionally throws an exception if the item could not be found.</summary>
		public static bool Select(this LayoutFieldHistory item, IOrm orm, bool mustBeFound)
		{
			// Passing null as the field list selects every field of the record.
			return Select(item, orm, mustBeFound, null);
		}

		/// <summary>Asynchronously loads all the fields of the specified item from the database by querying its record in the database based on the item's key. This method actually just calls <see cref="IOrm.SelectAsync(RecordData, bool, string, IEnumerable{Int32})"/>. Returns true if the item could be found, false otherwise; optionally throws an exception if the item could not be found.</summary>
		public static Task<bool> SelectAsync(this LayoutFieldHistory item, IOrm orm, bool mustBeFound)
		{
			// Passing null as the field list selects every field, asynchronously.
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>Loads just the specified fields of the specified item from the database by querying its record in the database based on the item's key. This method actually just calls <see cref="IOrm.Select(RecordData, bool, string, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item could be found, false otherwise; optionally throws an exception if the item could not be found.</summary>
		public static bool Select(this LayoutFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The string argument is fixed for this record type. Every field index is cast to its
			// Int32 value by CastFieldIndexToInt, so a null list stays a null argument rather than
			// being converted element by element.
			return orm.Select(item.RecordData, mustBeFound, "LayoutFieldHistory", fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Asynchronously loads just the specified fields of the specified item from the database by querying its record in the database based on the item's key. This method actually just calls <see cref="IOrm.SelectAsync(RecordData, bool, string, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item could be found, false otherwise; optionally throws an exception if the item could not be found.</summary>
		public static Task<bool> SelectAsync(this LayoutFieldHistory item, IOrm orm, bool mustBeFound, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// This is the async twin of Select. The same fixed string and the same cast of each
			// field index to Int32 are used.
			return orm.SelectAsync(item.RecordData, mustBeFound, "LayoutFieldHistory", fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region Insert

		/// <summary>Saves this item to the database for the first time (under that assumption). This method actually calls <see cref="IOrm.Insert(RecordData, IEnumerable{Int32})"/>.</summary>
		public static void AddNew(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list is how the whole-record insert is requested from the
			// shared overload.
			AddNew(item, orm, null);
		}

		/// <summary>Saves this item to the database for the first time asynchronously (under that assumption). This method actually calls <see cref="IOrm.InsertAsync(RecordData, IEnumerable{Int32})"/>.</summary>
		public static Task AddNewAsync(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list gives the whole-record async insert.
			return AddNewAsync(item, orm, null);
		}

		/// <summary>Saves this item to the database for the first time (under that assumption) including just the specified fields. This method actually calls <see cref="IOrm.Insert(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32.</summary>
		public static void AddNew(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// Only the item's RecordData is handed to the ORM. The insert assumes the row does not
			// exist yet and makes no check of its own first.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Saves this item to the database for the first time asynchronously (under that assumption) including just the specified fields. This method actually calls <see cref="IOrm.InsertAsync(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32.</summary>
		public static async Task AddNewAsync(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The await means any exception from the ORM insert surfaces on the returned task
			// rather than synchronously.
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region Update

		/// <summary>Saves this item to the database, overwriting the previously saved version of the item. This method actually calls <see cref="IOrm.Update(RecordData, IEnumerable{Int32})"/>. Returns true if the item was actually updated, false otherwise.</summary>
		public static bool Update(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list updates every field.
			return Update(item, orm, null);
		}

		/// <summary>Saves this item to the database asynchronously, overwriting the previously saved version of the item. This method actually calls <see cref="IOrm.UpdateAsync(RecordData, IEnumerable{Int32})"/>. Returns true if the item was actually updated, false otherwise.</summary>
		public static Task<bool> UpdateAsync(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list updates every field, asynchronously.
			return UpdateAsync(item, orm, null);
		}

		/// <summary>Saves to the database only the specified fields. This method actually calls <see cref="IOrm.Update(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item was actually updated, false otherwise.</summary>
		public static bool Update(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The key held in RecordData decides which row is overwritten. The result is passed
			// straight through from the ORM.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Saves to the database asynchronously only the specified fields. This method actually calls <see cref="IOrm.UpdateAsync(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item was actually updated, false otherwise.</summary>
		public static Task<bool> UpdateAsync(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The task from the ORM is returned unwrapped, with no await, so errors appear when
			// the caller awaits it.
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdate

		/// <summary>Either inserts or updates this item into the database. This method actually just calls <see cref="IOrm.InsertOrUpdate(RecordData, IEnumerable{Int32})"/>. Returns true if the item was actually inserted or updated, false otherwise.</summary>
		public static bool InsertOrUpdate(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list requests the whole-record insert-or-update.
			return InsertOrUpdate(item, orm, null);
		}

		/// <summary>Either inserts or updates this item into the database asynchronously. This method actually just calls <see cref="IOrm.InsertOrUpdateAsync(RecordData, IEnumerable{Int32})"/>. Returns true if the item was actually inserted or updated, false otherwise.</summary>
		public static Task<bool> InsertOrUpdateAsync(this LayoutFieldHistory item, IOrm orm)
		{
			// Passing null as the field list requests the whole-record async insert-or-update.
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>Either inserts or updates just the specified fields of this item into the database. This method actually just calls <see cref="IOrm.InsertOrUpdate(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item was actually inserted or updated, false otherwise.</summary>
		public static bool InsertOrUpdate(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The choice between insert and update is made entirely by the ORM. This method only
			// forwards the record and the cast field list.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Either inserts or updates just the specified fields of this item into the database asynchronously. This method actually just calls <see cref="IOrm.InsertOrUpdateAsync(RecordData, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns true if the item was actually inserted or updated, false otherwise.</summary>
		public static Task<bool> InsertOrUpdateAsync(this LayoutFieldHistory item, IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The ORM task is returned directly. The async choice between insert and update is
			// likewise the ORM's.
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region Delete

		/// <summary>Removes the corresponding record from the database based on the primary key value. This method actually just calls <see cref="IOrm.Delete(RecordData, bool)"/>. Returns true if the record was deleted, false otherwise.</summary>
		public static bool Delete(this LayoutFieldHistory item, IOrm orm, bool mustSucceed)
		{
			// Only the key values inside RecordData matter for locating the row. mustSucceed is
			// forwarded unchanged.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <summary>Asynchronously removes the corresponding record from the database based on the primary key value. This method actually just calls <see cref="IOrm.DeleteAsync(RecordData, bool)"/>. Returns true if the record was deleted, false otherwise.</summary>
		public static Task<bool> DeleteAsync(this LayoutFieldHistory item, IOrm orm, bool mustSucceed)
		{
			// The async delete forwards mustSucceed unchanged and returns the ORM task as is.
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>Removes the corresponding record from the database based on the primary key values. This method actually just calls <see cref="SetKey"/> followed by <see cref="Delete(LayoutFieldHistory, IOrm, bool)"/>. Returns true if the record was deleted, false otherwise.</summary>
		public static bool Delete(IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustSucceed)
		{
			// A fresh item is built only to carry the key, so no other field values take part in
			// this delete.
			LayoutFieldHistory item = new LayoutFieldHistory();
			SetKey(item, layoutFieldHistoryId, layoutId, fieldId);
			// This reuses the instance Delete so that keyed and instance deletes behave
			// identically.
			return Delete(item, orm, mustSucceed);
		}

		/// <summary>Asynchronously removes the corresponding record from the database based on the primary key values. This method actually just calls <see cref="SetKey"/> followed by <see cref="DeleteAsync(LayoutFieldHistory, IOrm, bool)"/>. Returns true if the record was deleted, false otherwise.</summary>
		public static Task<bool> DeleteAsync(IOrm orm, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId, bool mustSucceed)
		{
			// A throwaway item is built to carry just the three key values for the async delete.
			LayoutFieldHistory item = new LayoutFieldHistory();
			SetKey(item, layoutFieldHistoryId, layoutId, fieldId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		#endregion

		#region SetKey

		/// <summary>Sets all the primary index key fields.</summary>
		public static void SetKey(this LayoutFieldHistory item, Int32 layoutFieldHistoryId, Int32 layoutId, Int32 fieldId)
		{
			// All three parts form the key. Setting only some of them would target a different row
			// or none at all.
			item.LayoutFieldHistoryId = layoutFieldHistoryId;
			item.LayoutId = layoutId;
			item.FieldId = fieldId;
		}

		#endregion

		#region GetKey

		/// <summary>Gets all the primary index key fields.</summary>
		public static void GetKey(this LayoutFieldHistory item, out Int32 layoutFieldHistoryId, out Int32 layoutId, out Int32 fieldId)
		{
			// The key parts are read back in the same order SetKey takes them, which is what Find
			// relies on to restore them.
			layoutFieldHistoryId = item.LayoutFieldHistoryId;
			layoutId = item.LayoutId;
			fieldId = item.FieldId;
		}

		#endregion

		#region FindAll

		/// <summary>Performs a query of all the items in the database that match the specified condition, optionally sorts the results by the specified fields and only returns up to the specified number of results. This method actually just calls <see cref="IOrm.ReadAll(RecordInvariantMetadata, IEnumerable{Int32}, string, IEnumerable{Int32}, int, bool)"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns a collection of any results, which are all instances of the type <see cref="LayoutFieldHistory"/>.</summary>
		public static LayoutFieldHistory[] FindAll(IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<LayoutFieldHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			// The non-distinct form passes distinct as false.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>Performs a query of all the items in the database that match the specified condition, optionally sorts the results by the specified fields and only returns up to the specified number of results. This method actually just calls <see cref="IOrm.ReadAllAsync(RecordInvariantMetadata, IEnumerable{Int32}, string, IEnumerable{Int32}, int, bool)"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns a collection of any results, which are all instances of the type <see cref="LayoutFieldHistory"/>.</summary>
		public static Task<LayoutFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			// The non-distinct async form passes distinct as false.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>Performs a query of all the items in the database that match the specified condition, optionally sorts the results by the specified fields (and optionally making the results distinct) and only returns up to the specified number of results. This method actually just calls <see cref="IOrm.ReadAll(RecordInvariantMetadata, IEnumerable{Int32}, string, IEnumerable{Int32}, int, bool)"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns a collection of any results, which are all instances of the type <see cref="LayoutFieldHistory"/>.</summary>
		public static LayoutFieldHistory[] FindAll(IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Both the selected and the ordering field lists are cast to Int32. Each returned
			// RecordData is wrapped through LayoutFieldHistory.Create into a new array. The
			// sqlCondition text is passed to the ORM exactly as given.
			return orm.ReadAll(LayoutFieldHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll<RecordData, LayoutFieldHistory>(LayoutFieldHistory.Create);
		}

		/// <summary>Performs a query of all the items in the database that match the specified condition, optionally sorts the results by the specified fields (and optionally making the results distinct) and only returns up to the specified number of results. This method actually just calls <see cref="IOrm.ReadAllAsync(RecordInvariantMetadata, IEnumerable{Int32}, string, IEnumerable{Int32}, int, bool)"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns a collection of any results, which are all instances of the type <see cref="LayoutFieldHistory"/>.</summary>
		public static async Task<LayoutFieldHistory[]> FindAllAsync(IOrm orm, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The ORM call is awaited before conversion because ConvertAll needs the completed
			// result, not the task.
			return (await orm.ReadAllAsync(LayoutFieldHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll<RecordData, LayoutFieldHistory>(LayoutFieldHistory.Create);
		}

		#endregion

		#region InsertAll

		/// <summary>Inserts all the items in the specified collection into the database. This method actually just calls <see cref="IOrm.InsertAll(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows inserted.</summary>
		public static int InsertAll(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list inserts every field of each item.
			return InsertAll(orm, items, null);
		}

		/// <summary>Inserts all the items in the specified collection into the database asynchronously. This method actually just calls <see cref="IOrm.InsertAllAsync(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows inserted.</summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list inserts every field of each item, asynchronously.
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>Inserts all the items in the specified collection into the database including only the specified fields. This method actually just calls <see cref="IOrm.InsertAll(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows inserted.</summary>
		public static int InsertAll(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The items are first mapped to their RecordData in the same order, so the ORM sees
			// one record per list entry.
			return orm.InsertAll(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Inserts all the items in the specified collection into the database asynchronously including only the specified fields. This method actually just calls <see cref="IOrm.InsertAllAsync(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows inserted.</summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// The same order-preserving mapping to RecordData is used before the async batch
			// insert.
			return orm.InsertAllAsync(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region UpdateAll

		/// <summary>Updates all the items in the specified collection into the database. This method actually just calls <see cref="IOrm.UpdateAll(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows updated.</summary>
		public static int UpdateAll(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list updates every field of each item.
			return UpdateAll(orm, items, null);
		}

		/// <summary>Updates all the items in the specified collection into the database asynchronously. This method actually just calls <see cref="IOrm.UpdateAllAsync(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows updated.</summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list updates every field of each item, asynchronously.
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>Updates all the items in the specified collection into the database including only the specified fields. This method actually just calls <see cref="IOrm.UpdateAll(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows updated.</summary>
		public static int UpdateAll(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// Each item's own key selects its row. The returned count is the ORM's row total, not
			// the list length.
			return orm.UpdateAll(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Updates all the items in the specified collection into the database asynchronously including only the specified fields. This method actually just calls <see cref="IOrm.UpdateAllAsync(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows updated.</summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// This is the async batch update. Its count also comes from the ORM.
			return orm.UpdateAllAsync(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdateAll

		/// <summary>Either inserts or updates all the items in the specified collection into the database (depending on the state of each item). This method actually just calls <see cref="IOrm.InsertOrUpdateAll(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows affected.</summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list means all fields of each item.
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>Either inserts or updates all the items in the specified collection into the database asynchronously (depending on the state of each item). This method actually just calls <see cref="IOrm.InsertOrUpdateAllAsync(IList{RecordData}, IEnumerable{Int32})"/>. Returns the number of rows affected.</summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Passing null as the field list means all fields of each item, asynchronously.
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>Either inserts or updates all the items in the specified collection into the database including only the specified fields. This method actually just calls <see cref="IOrm.InsertOrUpdateAll(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows affected.</summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// Whether each record is inserted or updated is decided per record by the ORM.
			return orm.InsertOrUpdateAll(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>Either inserts or updates all the items in the specified collection into the database asynchronously including only the specified fields. This method actually just calls <see cref="IOrm.InsertOrUpdateAllAsync(IList{RecordData}, IEnumerable{Int32})"/>, treating each <see cref="LayoutFieldHistoryFieldIndex"/> enumerated in the <paramref name="fieldIndexes"/> as an Int32. Returns the number of rows affected.</summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<LayoutFieldHistory> items, IEnumerable<LayoutFieldHistoryFieldIndex> fieldIndexes)
		{
			// This is the async batch form. The per-record choice between insert and update is
			// still the ORM's.
			return orm.InsertOrUpdateAllAsync(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<LayoutFieldHistoryFieldIndex, int>(CastFieldIndexToInt));
		}

		#endregion

		#region DeleteAll

		/// <summary>Deletes all the items in the specified collection from the database. This method actually just calls <see cref="IOrm.DeleteAll(IList{RecordData})"/>. Returns the number of rows deleted.</summary>
		public static int DeleteAll(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// Only each item's key data is relevant. The returned count can be lower than the list
			// length.
			return orm.DeleteAll(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData));
		}

		/// <summary>Deletes all the items in the specified collection from the database asynchronously. This method actually just calls <see cref="IOrm.DeleteAllAsync(IList{RecordData})"/>. Returns the number of rows deleted.</summary>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<LayoutFieldHistory> items)
		{
			// This is the async batch delete. Its count comes from the ORM.
			return orm.DeleteAllAsync(items.ConvertAll<LayoutFieldHistory, RecordData>(GetRecordData));
		}

		#endregion

		#region Utility methods

		/// <summary>
		/// The enum's numeric value is used as the field position, so enum members must keep values
		/// that match the record's field order.
		/// </summary>
		private static int CastFieldIndexToInt(LayoutFieldHistoryFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// This method is used as the converter for batch calls so that the ORM receives raw
		/// RecordData instead of wrapper objects.
		/// </summary>
		private static RecordData GetRecordData(LayoutFieldHistory item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
