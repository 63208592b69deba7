/*
 * Extension and static helpers that map DepthChart objects onto IOrm calls, passing the item's
 * RecordData and, where given, field-index lists converted to ints through CastFieldIndexToInt.
 * Select sends the table name "DepthChart", while FindAll sends DepthChartMetadata.Invariant and
 * turns each returned record back into a DepthChart with DepthChart.Create. Short overloads
 * forward null as the field list, and each ORM operation has an async twin that forwards the same
 * arguments to the matching async call. Find works through the item's key: it changes DepthChartId
 * before selecting and writes the old key back when nothing is returned. Bulk methods turn each
 * list element into its RecordData with GetRecordData before handing the set to the orm.
 */
namespace FenlaNor.AMS.Metadata
{
	// ReSharper disable LoopCanBeConvertedToQuery
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DalneTor.Metadata;
	using System.Threading.Tasks;

	public static class DepthChartOrm
	{
		#region Find/Select
		/// <summary>
		/// Convenience overload that forwards a null field list to the full overload.
		/// </summary>
		public static bool Find(this DepthChart item, IOrm orm, int depthChartId, bool mustBeFound)
		{
			return Find(item, orm, depthChartId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this DepthChart item, IOrm orm, int depthChartId, bool mustBeFound)
		{
			return FindAsync(item, orm, depthChartId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row whose key is depthChartId into this item. The key is set on the item first
		/// because Select receives only item.RecordData, not the id. If Select returns false, the
		/// saved key is written back. For example, an item with key 7 that calls Find(..., 12, ...)
		/// with no match ends with key 7 again. If Select throws, the restore line is never reached
		/// and the key stays 12.
		/// </summary>
		public static bool Find(this DepthChart item, IOrm orm, int depthChartId, bool mustBeFound, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			int saved;
			item.GetKey(out saved);
			item.SetKey(depthChartId);
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(saved);
			return false;
		}

		/// <summary>
		/// Async form of Find with the same save, set and restore steps; the restore runs only
		/// after the awaited select completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this DepthChart item, IOrm orm, int depthChartId, bool mustBeFound, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			int savedDepthChartId;
			item.GetKey(out savedDepthChartId);
			item.SetKey(depthChartId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedDepthChartId);
			return false;
		}

		public static bool Select(this DepthChart item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this DepthChart item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Passes mustBeFound through unchanged, so what happens on a missing row is decided by
		/// orm.Select.
		/// </summary>
		public static bool Select(this DepthChart item, IOrm orm, bool mustBeFound, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "DepthChart", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this DepthChart item, IOrm orm, bool mustBeFound, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "DepthChart", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region Insert
		public static void AddNew(this DepthChart item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this DepthChart item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData; a given field-index list is converted element by element
		/// with CastFieldIndexToInt.
		/// </summary>
		public static void AddNew(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region Update
		public static bool Update(this DepthChart item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this DepthChart item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Returns the bool that orm.Update reports for the item's RecordData, with no checks of
		/// its own.
		/// </summary>
		public static bool Update(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region InsertOrUpdate
		public static bool InsertOrUpdate(this DepthChart item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this DepthChart item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// The choice between inserting and updating is left to orm.InsertOrUpdate; this method
		/// does no existence check.
		/// </summary>
		public static bool InsertOrUpdate(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this DepthChart item, IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region Delete
		/// <summary>
		/// mustSucceed is forwarded to the orm as given; this wrapper adds nothing around the call.
		/// </summary>
		public static bool Delete(this DepthChart item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this DepthChart item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading the row. A new DepthChart is created and only its
		/// DepthChartId is set before the instance Delete runs, so every other value in its
		/// RecordData is that of a freshly constructed item.
		/// </summary>
		public static bool Delete(IOrm orm, int depthChartId, bool mustSucceed)
		{
			DepthChart item = new DepthChart();
			item.SetKey(depthChartId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int depthChartId, bool mustSucceed)
		{
			DepthChart item = new DepthChart();
			item.SetKey(depthChartId);
			return DeleteAsync(item, orm, mustSucceed);
		}
		#endregion


		#region Helper methods
		/// <summary>
		/// SetKey and GetKey are the only places this class reads or writes DepthChartId directly;
		/// Find and the key-only Delete rely on them.
		/// </summary>
		public static void SetKey(this DepthChart item, int depthChartId)
		{
			item.DepthChartId = depthChartId;
		}

		public static void GetKey(this DepthChart item, out int depthChartId)
		{
			depthChartId = item.DepthChartId;
		}
		#endregion


		#region FindAll
		/// <summary>
		/// All filter arguments are optional here and distinct is always false. topLimitCount
		/// defaults to -1 and, like sqlCondition, is passed to ReadAll unchanged without being
		/// inspected.
		/// </summary>
		public static DepthChart[] FindAll(IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<DepthChartFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the sync overload, this one has no default values, so all five arguments must be
		/// supplied.
		/// </summary>
		public static Task<DepthChart[]> FindAllAsync(IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// The column list and the ordering list both go through the same enum-to-int conversion.
		/// The records returned by ReadAll are then wrapped one by one with DepthChart.Create.
		/// </summary>
		public static DepthChart[] FindAll(IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(DepthChartMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), DepthChart.Create);
		}

		public static async Task<DepthChart[]> FindAllAsync(IOrm orm, IEnumerable<DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(DepthChartMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), DepthChart.Create);
		}
		#endregion


		#region InsertAll
		public static int InsertAll(IOrm orm, IList<DepthChart> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<DepthChart> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Builds the RecordData set from items in list order and returns the int that
		/// orm.InsertAll reports.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region UpdateAll
		public static int UpdateAll(IOrm orm, IList<DepthChart> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<DepthChart> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region InsertOrUpdateAll
		public static int InsertOrUpdateAll(IOrm orm, IList<DepthChart> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<DepthChart> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Same shape as InsertAll, but the choice between insert and update per record is left to
		/// orm.InsertOrUpdateAll.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<DepthChart> items, IEnumerable<DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion


		#region DeleteAll
		/// <summary>
		/// DeleteAll has no field-index overload; a delete only needs the records themselves.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<DepthChart> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<DepthChart> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		#endregion


		/// <summary>
		/// Turns a DepthChartFieldIndex enum value into its underlying integer, the form passed to
		/// every IOrm call in this class.
		/// </summary>
		private static int CastFieldIndexToInt(DepthChartFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method-group target for ConvertAll in the bulk methods, so each item contributes its own
		/// RecordData.
		/// </summary>
		private static RecordData GetRecordData(DepthChart item)
		{
			return item.RecordData;
		}
	}
}
