using System.Threading.Tasks;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// ORM extension methods for <see cref="SCEntitySessionField"/>.
	/// </summary>
	public static class SCEntitySessionFieldOrm
	{
		/// <summary>
		/// This function tries find an existing object from the table of ORM tableds that matches the
		/// given key. If found, the the values of the given object is updated with the found values.
		/// If no such object is found, then the given key values are reset with the original key values.
		/// </summary>
		public static bool Find(this SCEntitySessionField item, IOrm orm
			, Int32 personSessionId, Int32 id, Boolean mustBeFound)
		{
			// Passing null for the field list keeps this overload on the same path as the full
			// one. Whatever null means to the ORM's select also applies here.
			return item.Find(orm, personSessionId, id, mustBeFound, null);
		}

		/// <summary>
		/// This function tries find an existing object from the table of ORM tableds that matches the
		/// given key. If found, the the values of the given object is updated with the found values.
		/// If no such object is found, then the given key values are reset with the original key values.
		/// </summary>
		public static Task<bool> FindAsync(this SCEntitySessionField item, IOrm orm
			, Int32 personSessionId, Int32 id, Boolean mustBeFound)
		{
			// Same as the synchronous overload: a null field list is handed through unchanged.
			return item.FindAsync(orm, personSessionId, id, mustBeFound, null);
		}

		/// <summary>
		/// This function tries find an existing object from the table of ORM tableds that matches the
		/// given key. If found, the the values of the given object is updated with the found values.
		/// If no such object is found, then the given key values are reset with the original key values.
		/// </summary>
		public static bool Find(this SCEntitySessionField item, IOrm orm
			, Int32 personSessionId, Int32 id, Boolean mustBeFound
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The current key is saved before it is overwritten. A failed lookup can then put the
			// item's key back to what the caller had.
			int savedPersonSessionId;
			int savedId;
			item.GetKey(out savedPersonSessionId, out savedId);
			// The key has to be set on the item before Select runs. Select builds its lookup from
			// the item's own RecordData, not from these parameters.
			item.SetKey(personSessionId, id);
			// On success the item keeps the new key and whatever values Select loaded into it.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// This restore runs only when Select returns false. Non-key values Select may have
			// touched are not restored here.
			item.SetKey(savedPersonSessionId, savedId);
			return false;
		}

		/// <summary>
		/// This function tries find an existing object from the table of ORM tableds that matches the
		/// given key. If found, the the values of the given object is updated with the found values.
		/// If no such object is found, then the given key values are reset with the original key values.
		/// </summary>
		public static async Task<bool> FindAsync(this SCEntitySessionField item, IOrm orm
			, Int32 personSessionId, Int32 id, Boolean mustBeFound
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The asynchronous form keeps the same order: save the key, set the new key, select,
			// and restore the key only on a false result.
			int savedPersonSessionId;
			int savedId;
			item.GetKey(out savedPersonSessionId, out savedId);
			// The key must be on the item before SelectAsync is awaited, because the lookup reads
			// it from RecordData.
			item.SetKey(personSessionId, id);
			// While this await is pending the item already holds the new key. Other code reading
			// the same item sees that key until the result is known.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// The saved key comes back only on a false result. Other fields are left as
			// SelectAsync left them.
			item.SetKey(savedPersonSessionId, savedId);
			return false;
		}

		/// <summary>
		/// This function performs a select by the primary key using the object itself.
		/// </summary>
		public static Boolean Select(this SCEntitySessionField item, IOrm orm
			, Boolean mustBeFound)
		{
			// Delegates with a null field list, so the full overload decides what gets read.
			return item.Select(orm, mustBeFound, null);
		}

		/// <summary>
		/// This function performs a select by the primary key using the object itself.
		/// </summary>
		public static Task<bool> SelectAsync(this SCEntitySessionField item, IOrm orm
			, Boolean mustBeFound)
		{
			// Same null field list as the synchronous form.
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// This function performs a select by the primary key using the object itself.
		/// </summary>
		public static Boolean Select(this SCEntitySessionField item, IOrm orm
			, Boolean mustBeFound, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The table name passed here is a fixed string. Renaming the table means changing it
			// in this call and in SelectAsync below.
			return orm.Select(item.RecordData, mustBeFound, "SCEntitySessionField"
				, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}
		
		/// <summary>
		/// This function performs a select by the primary key using the object itself.
		/// </summary>
		public static Task<bool> SelectAsync(this SCEntitySessionField item, IOrm orm
			, Boolean mustBeFound, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// This uses the same fixed table name as Select. The two must stay identical or the
			// two forms would read different tables.
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCEntitySessionField"
				, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function adds a new row to the Orm for the object.
		/// </summary>
		public static void AddNew(this SCEntitySessionField item, IOrm orm)
		{
			// This calls the static form directly instead of using extension syntax; the effect is
			// the same.
			AddNew(item, orm, null);
		}

		/// <summary>
		/// This function adds a new row to the Orm for the object.
		/// </summary>
		public static Task AddNewAsync(this SCEntitySessionField item, IOrm orm)
		{
			// Forwards with a null field list.
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// This function adds a new row to the Orm for the object.
		/// </summary>
		public static void AddNew(this SCEntitySessionField item, IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The field enum is turned into plain ints because the ORM works on column positions
			// within RecordData.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function asynchronously adds a new row to the Orm for the object.
		/// </summary>
		public static async Task AddNewAsync(this SCEntitySessionField item, IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The call is awaited here, while the other asynchronous wrappers return the ORM task
			// directly. Either way the caller gets a task that completes when the insert does.
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function updates an existing row in the Orm for the object.
		/// </summary>
		public static Boolean Update(this SCEntitySessionField item, IOrm orm)
		{
			// Forwards with a null field list. The boolean from the ORM is returned unchanged.
			return item.Update(orm, null);
		}
		
		/// <summary>
		/// This function updates an existing row in the Orm for the object.
		/// </summary>
		public static Task<bool> UpdateAsync(this SCEntitySessionField item, IOrm orm)
		{
			// Forwards with a null field list.
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// This function updates an existing row in the Orm for the object.
		/// </summary>
		public static bool Update(this SCEntitySessionField item, IOrm orm
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// The boolean result comes straight from the ORM; this wrapper adds no check of its
			// own.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function updates an existing row in the Orm for the object.
		/// </summary>
		public static Task<bool> UpdateAsync(this SCEntitySessionField item, IOrm orm
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Returns the ORM task directly, with no await of its own.
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function inserts a row or updates an existing row in the Orm for the object.
		/// </summary>
		public static Boolean InsertOrUpdate(this SCEntitySessionField item, IOrm orm)
		{
			// Forwards with a null field list.
			return item.InsertOrUpdate(orm, null);
		}
		
		/// <summary>
		/// This function inserts a row or updates an existing row in the Orm for the object.
		/// </summary>
		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionField item, IOrm orm)
		{
			// Forwards with a null field list.
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// This function inserts a row or updates an existing row in the Orm for the object.
		/// </summary>
		public static Boolean InsertOrUpdate(this SCEntitySessionField item, IOrm orm
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Choosing between insert and update is left entirely to the ORM; this method only
			// supplies the record and the column positions.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function inserts a row or updates an existing row in the Orm for the object.
		/// </summary>
		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionField item, IOrm orm
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Returns the ORM task directly.
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function deletes an existing row in the Orm for the object.
		/// </summary>
		public static Boolean Delete(this SCEntitySessionField item, IOrm orm, Boolean mustSucceed)
		{
			// Delete takes no field list. The whole RecordData goes to the ORM, and mustSucceed is
			// passed on untouched.
			return orm.Delete(item.RecordData, mustSucceed
				);
		}

		/// <summary>
		/// This function deletes an existing row in the Orm for the object.
		/// </summary>
		public static Task<bool> DeleteAsync(this SCEntitySessionField item, IOrm orm, Boolean mustSucceed)
		{
			// The asynchronous delete likewise passes only the record and the flag.
			return orm.DeleteAsync(item.RecordData, mustSucceed
				);
		}

		/// <summary>
		/// This function delete a row from the Orm the matches that primary key.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 personSessionId, Int32 id
			, Boolean mustSucceed)
		{
			// A new item is created just to carry the key. Every field other than the two set
			// below keeps the default that the new record holds.
			SCEntitySessionField item = new SCEntitySessionField();
			// The fully qualified static call sets both key parts on the new item before it is
			// deleted.
			FenlaNor.AMS.Metadata.SCEntitySessionFieldOrm.SetKey(item, personSessionId, id
				);
			// The result and the meaning of mustSucceed are whatever the instance Delete returns
			// from the ORM.
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// This function delete a row from the Orm the matches that primary key.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, Int32 personSessionId, Int32 id
			, Boolean mustSucceed)
		{
			// Same as the synchronous static Delete: a new item carrying only the key is created
			// and passed to DeleteAsync.
			SCEntitySessionField item = new SCEntitySessionField();
			FenlaNor.AMS.Metadata.SCEntitySessionFieldOrm.SetKey(item, personSessionId, id
				);
			return item.DeleteAsync(orm, mustSucceed);
		}
		
		/// <summary>
		/// This function sets the primary key of the given object to the given values.
		/// </summary>
		public static void SetKey(this SCEntitySessionField item
			, Int32 personSessionId, Int32 id)
		{
			// PersonSessionId and Id together form the key. Find and the static deletes depend on
			// both being set through this method.
			item.PersonSessionId = personSessionId;
			item.Id = id;
		}

		/// <summary>
		/// This function gets the primary key of the given object.
		/// </summary>
		public static void GetKey(this SCEntitySessionField item
			, out Int32 personSessionId, out Int32 id)
		{
			// Both parts of the key are read together so Find can put back exactly the pair it
			// replaced.
			personSessionId = item.PersonSessionId;
			id = item.Id;
		}

		/// <summary>
		/// This function finds all instances of objects from the Orm that match the given criteria.
		/// </summary>
		public static SCEntitySessionField[] FindAll(IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCEntitySessionFieldFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			// The shorter overload always asks for non-distinct rows.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// This function finds all instances of objects from the Orm that match the given criteria.
		/// </summary>
		public static Task<SCEntitySessionField[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			// Like the synchronous form, distinct is false here.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// This function finds all instances of objects from the Orm that match the given criteria.
		/// </summary>
		public static SCEntitySessionField[] FindAll(IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Both the selected columns and the ordering columns are converted to ints. Each
			// RecordData row returned is wrapped with SCEntitySessionField.Create, so the array
			// has one item per row in the order the ORM returned them.
			return orm.ReadAll(SCEntitySessionFieldMetadata.Invariant, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll<RecordData, SCEntitySessionField>(SCEntitySessionField.Create);
		}

		/// <summary>
		/// This function asynchronously finds all instances of objects from the Orm that match the given criteria.
		/// </summary>
		public static async Task<SCEntitySessionField[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The parentheses around the await are needed so that ConvertAll runs on the array the
			// ORM returns, not on the task.
			return (await orm.ReadAllAsync(SCEntitySessionFieldMetadata.Invariant, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll<RecordData, SCEntitySessionField>(SCEntitySessionField.Create);
		}
		
		/// <summary>
		/// This function inserts the given items into the Orm at once.  This usually performs more
		/// efficiently than inserting individually.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default selects the overload that takes a field list. A plain null here
			// would not tell the compiler which overload is meant.
			return InsertAll(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}

		/// <summary>
		/// This function inserts the given items into the Orm at once.  This usually performs more
		/// efficiently than inserting individually.
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default picks the three-argument asynchronous overload.
			return InsertAllAsync(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}

		/// <summary>
		/// This function inserts the given items into the Orm at once.  This usually performs more
		/// efficiently than inserting individually.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<SCEntitySessionField> items, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Each item is reduced to its RecordData before the bulk call. The int returned is the
			// ORM's count, passed through unchanged.
			return orm.InsertAll(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function inserts the given items into the Orm at once.  This usually performs more
		/// efficiently than inserting individually.
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionField> items, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Same conversion as InsertAll. The task result is the ORM's count.
			return orm.InsertAllAsync(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function updates the given items into the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default selects the overload with a field list.
			return UpdateAll(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}

		/// <summary>
		/// This function updates the given items into the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default selects the overload with a field list.
			return UpdateAllAsync(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}
		/// <summary>
		/// This function updates the given items into the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<SCEntitySessionField> items, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Each item's RecordData is passed to the ORM, and the ORM's count is returned as is.
			return orm.UpdateAll(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function updates the given items into the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionField> items, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Returns the ORM task directly after converting the items.
			return orm.UpdateAllAsync(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData), fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}
		
		/// <summary>
		/// This function inserts or updates the given items in the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default selects the overload with a field list.
			return InsertOrUpdateAll(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}

		/// <summary>
		/// This function inserts or updates the given items in the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionField> items)
		{
			// The typed default selects the overload with a field list.
			return InsertOrUpdateAllAsync(orm, items, default(IEnumerable<SCEntitySessionFieldFieldIndex>));
		}

		/// <summary>
		/// This function inserts or updates the given items in the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionField> items
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Whether each row is inserted or updated is left to the ORM; the int returned is its
			// count.
			return orm.InsertOrUpdateAll(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData)
				, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function inserts or updates the given items in the Orm at once.  This usually performs more
		/// efficiently than updateing individually.
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionField> items
			, IEnumerable<SCEntitySessionFieldFieldIndex> fieldIndexes)
		{
			// Returns the ORM task directly after converting the items.
			return orm.InsertOrUpdateAllAsync(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData)
				, fieldIndexes.NullableConvertAll<SCEntitySessionFieldFieldIndex, int>(CastFieldIndexToInt));
		}

		/// <summary>
		/// This function deletes the given items from the Orm at once.  This usually performs more
		/// efficiently than deleting individually.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<SCEntitySessionField> items)
		{
			// Bulk delete takes no field list, so only the items' RecordData is passed.
			return orm.DeleteAll(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData)
				);
		}

		/// <summary>
		/// This function deletes the given items from the Orm at once.  This usually performs more
		/// efficiently than deleting individually.
		/// </summary>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCEntitySessionField> items)
		{
			// Same as DeleteAll, returning the ORM task.
			return orm.DeleteAllAsync(items.ConvertAll<SCEntitySessionField, RecordData>(GetRecordData)
				);
		}

		/// <summary>
		/// Each enum member's numeric value is used as a column position. The enum values therefore
		/// have to match the column order of the record data.
		/// </summary>
		private static int CastFieldIndexToInt(SCEntitySessionFieldFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Returns the item's RecordData property for use by ConvertAll in the bulk methods.
		/// </summary>
		private static RecordData GetRecordData(SCEntitySessionField item)
		{
			return item.RecordData;
		}

	}
}
