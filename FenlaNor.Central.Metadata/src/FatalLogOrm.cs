/*
 * Extension and static helpers that send FatalLog records through an IOrm to look up, insert,
 * update, upsert and delete single rows, and to read and write in bulk. Every call works on the
 * record's RecordData. Any FatalLogFieldIndex list is turned into ints by CastFieldIndexToInt
 * before it reaches the orm. Shorter overloads pass null field lists or a false distinct flag to
 * the full overload, and each sync method has an async twin with the same flow. Lookups by id go
 * through SetKey and GetKey, which write and read the Id property.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.Central.Metadata
{
	public static class FatalLogOrm
	{
		#region Other interface methods

		public static bool Find(this FatalLog item, IOrm orm, Int32 id, bool mustBeFound)
		{
			return Find(item, orm, id, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this FatalLog item, IOrm orm, Int32 id, bool mustBeFound)
		{
			return FindAsync(item, orm, id, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row whose key is id into item: the current key is saved, id becomes the key,
		/// and Select fills RecordData from the orm. When Select returns false the saved key is put
		/// back, so a failed lookup leaves Id as it was, though other fields are not restored. If
		/// Select throws, the restore line is never reached and Id stays at id.
		/// </summary>
		public static bool Find(this FatalLog item, IOrm orm, Int32 id, bool mustBeFound, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedId);
			return false;
		}

		/// <summary>
		/// Same steps as Find; the old key is restored only after the awaited SelectAsync returns
		/// false, so item holds id while the query runs.
		/// </summary>
		public static async Task<bool> FindAsync(this FatalLog item, IOrm orm, Int32 id, bool mustBeFound, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			Int32 savedId;
			item.GetKey(out savedId);
			item.SetKey(id);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedId);
			return false;
		}

		public static bool Select(this FatalLog item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this FatalLog item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// The table name is passed as the literal "FatalLog"; fieldIndexes, which is null from the
		/// shorter overloads, is converted element by element to ints before the orm sees it.
		/// </summary>
		public static bool Select(this FatalLog item, IOrm orm, bool mustBeFound, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "FatalLog", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this FatalLog item, IOrm orm, bool mustBeFound, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "FatalLog", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this FatalLog item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this FatalLog item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Unlike Update and InsertOrUpdate, which return the orm's bool, insert reports no result
		/// to the caller.
		/// </summary>
		public static void AddNew(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// InsertAsync is awaited rather than returned, so this Task completes only after the
		/// insert does.
		/// </summary>
		public static async Task AddNewAsync(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this FatalLog item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this FatalLog item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this FatalLog item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this FatalLog item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this FatalLog item, IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes by whatever key RecordData holds right now; mustSucceed goes to the orm
		/// unchanged and the orm's bool is returned.
		/// </summary>
		public static bool Delete(this FatalLog item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this FatalLog item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id without loading the row. A new FatalLog gets only its key set, and the
		/// instance Delete does the work; Delete(orm, 42, false) builds an item with Id 42 and
		/// passes its RecordData to orm.Delete.
		/// </summary>
		public static bool Delete(IOrm orm, Int32 id, bool mustSucceed)
		{
			var item = new FatalLog();
			item.SetKey(id);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, Int32 id, bool mustSucceed)
		{
			var item = new FatalLog();
			item.SetKey(id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Find depends on SetKey and GetKey being exact inverses on Id to put the old key back.
		/// </summary>
		public static void SetKey(this FatalLog item, Int32 id)
		{
			item.Id = id;
		}

		public static void GetKey(this FatalLog item, out Int32 id)
		{
			id = item.Id;
		}

		#endregion

		#region Read many methods

		public static FatalLog[] FindAll(IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FatalLogFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<FatalLog[]> FindAllAsync(IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FatalLogFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by FatalLogMetadata.Invariant. Both the selected and order-by lists
		/// become ints, while sqlCondition and topLimitCount pass through unchanged.
		/// FatalLog.Create wraps each returned RecordData into the result array.
		/// </summary>
		public static FatalLog[] FindAll(IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FatalLogFieldIndex> orderByFieldIndexes, Int32 topLimitCount, bool distinct)
		{
			return orm.ReadAll(FatalLogMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(FatalLog.Create);
		}

		/// <summary>
		/// The await is parenthesised so ConvertAll runs on the finished result rather than on the
		/// Task.
		/// </summary>
		public static async Task<FatalLog[]> FindAllAsync(IOrm orm, IEnumerable<FatalLogFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<FatalLogFieldIndex> orderByFieldIndexes, Int32 topLimitCount, bool distinct)
		{
			return (await orm.ReadAllAsync(FatalLogMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(FatalLog.Create);
		}

		public static int InsertAll(IOrm orm, IList<FatalLog> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<FatalLog> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item contributes its RecordData through GetRecordData and the whole list goes to
		/// the orm in one call; the returned int is whatever the orm reports.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<FatalLog> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<FatalLog> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<FatalLog> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FatalLog> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FatalLog> items, IEnumerable<FatalLogFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field list, only the records themselves.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<FatalLog> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<FatalLog> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#endregion

		/// <summary>
		/// The numeric value of each FatalLogFieldIndex member is what the IOrm calls receive.
		/// </summary>
		static int CastFieldIndexToInt(FatalLogFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method-group target for ConvertAll in the bulk methods.
		/// </summary>
		private static RecordData GetRecordData(FatalLog item)
		{
			return item.RecordData;
		}
	}
}
