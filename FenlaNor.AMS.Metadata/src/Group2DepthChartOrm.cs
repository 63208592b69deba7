namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Metadata;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	/// <summary>
	/// Extension class for ORM access to <see cref="Group2DepthChart"/> objects.
	/// </summary>
	public static class Group2DepthChartOrm
	{
				/// <summary>
				/// Shorthand for Find that reads every field, since a null field list is passed on
				/// to Select.
				/// </summary>
				public static bool Find(this Group2DepthChart item, IOrm orm, int groupId, int depthChartId, bool mustBeFound)
		{
			return item.Find(orm, groupId, depthChartId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this Group2DepthChart item, IOrm orm, int groupId, int depthChartId, bool mustBeFound)
		{
			return item.FindAsync(orm, groupId, depthChartId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row whose key is (groupId, depthChartId) into this item. The key is written
		/// into the item before Select because Select locates the row by the key held in
		/// RecordData, not by arguments.
		/// </summary>
		public static bool Find(this Group2DepthChart item, IOrm orm, int groupId, int depthChartId, bool mustBeFound, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			int savedGroupId;
			int savedDepthChartId;
			// Keep the current key so a miss leaves the item as it was. Without this, a failed
			// lookup would leave the item holding the searched-for key.
			item.GetKey(out savedGroupId, out savedDepthChartId);
			item.SetKey(groupId, depthChartId);
			// Select returns false only when the row is absent and mustBeFound is false; the saved
			// key is restored only on that path, not when an exception is thrown.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedGroupId, savedDepthChartId);
			return false;
		}

		/// <summary>
		/// Async form of Find with the same save, set and restore steps, so the item must not be
		/// used by another caller until the task completes.
		/// </summary>
		public static async Task<bool> FindAsync(this Group2DepthChart item, IOrm orm, int groupId, int depthChartId, bool mustBeFound, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			int savedGroupId;
			int savedDepthChartId;
			item.GetKey(out savedGroupId, out savedDepthChartId);
			item.SetKey(groupId, depthChartId);
			// The key has already been overwritten while this await is pending, so other code
			// reading the item meanwhile sees the searched-for key.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedGroupId, savedDepthChartId);
			return false;
		}
		public static bool Select(this Group2DepthChart item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this Group2DepthChart item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads the row matching the item's current key into RecordData. A null fieldIndexes stays
		/// null after conversion, which the ORM receives as "no field list".
		/// </summary>
		public static bool Select(this Group2DepthChart item, IOrm orm, bool mustBeFound, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			// The table name passed here is "Group2DepthChart", a string separate from any
			// metadata constant, so renaming the table means changing it here as well.
			return orm.Select(item.RecordData, mustBeFound, "Group2DepthChart", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this Group2DepthChart item, IOrm orm, bool mustBeFound, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Group2DepthChart", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
				public static void AddNew(this Group2DepthChart item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this Group2DepthChart item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData; fieldIndexes limits which columns are written, and null
		/// passes no list.
		/// </summary>
		public static void AddNew(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static bool Update(this Group2DepthChart item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this Group2DepthChart item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Updates the row found by the item's key; the bool comes from the ORM unchanged.
		/// </summary>
		public static bool Update(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static bool InsertOrUpdate(this Group2DepthChart item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this Group2DepthChart item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Upsert by key; the ORM decides between insert and update.
		/// </summary>
		public static bool InsertOrUpdate(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Group2DepthChart item, IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
				/// <summary>
				/// Deletes by the key in RecordData; mustSucceed is passed to the ORM, which
				/// decides what happens when no row matches.
				/// </summary>
				public static bool Delete(this Group2DepthChart item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this Group2DepthChart item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Deletes a Group2DepthChart with the given parameters from the database.
		/// </summary>
		public static bool Delete(IOrm orm, int groupId, int depthChartId, bool mustSucceed)
		{
			// A fresh item carries only the key, which is enough because Delete goes by key alone.
			var item = new Group2DepthChart();
			item.SetKey(groupId, depthChartId);
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Deletes a Group2DepthChart with the given parameters from the database.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int groupId, int depthChartId, bool mustSucceed)
		{
			var item = new Group2DepthChart();
			item.SetKey(groupId, depthChartId);
			return item.DeleteAsync(orm, mustSucceed);
		}
		/// <summary>
		/// Writes both key parts; Find depends on this to point Select at a different row.
		/// </summary>
		public static void SetKey(this Group2DepthChart item, int groupId, int depthChartId)
		{
			item.GroupId = groupId;
			item.DepthChartId = depthChartId;
		}
		public static void GetKey(this Group2DepthChart item, out int groupId, out int depthChartId)
		{
			groupId = item.GroupId;
			depthChartId = item.DepthChartId;
		}
				/// <summary>
		/// Finds all Group2DepthChart objects in the database.
		/// </summary>
		public static Group2DepthChart[] FindAll(IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<Group2DepthChartFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}



		/// <summary>
		/// Finds all Group2DepthChart objects in the database.
		/// </summary>
		public static Task<Group2DepthChart[]> FindAllAsync(IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Group2DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// Finds all Group2DepthChart objects in the database.
		/// </summary>
		public static Group2DepthChart[] FindAll(IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Group2DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Reads rows through the table's invariant metadata and wraps each RecordData with
			// Group2DepthChart.Create. sqlCondition goes to the ORM as text, and topLimitCount and
			// distinct are passed through unchanged.
			return Utilities.ConvertAll(orm.ReadAll(Group2DepthChartMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Group2DepthChart.Create);
		}

		/// <summary>
		/// Finds all Group2DepthChart objects in the database.
		/// </summary>
		public static async Task<Group2DepthChart[]> FindAllAsync(IOrm orm, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<Group2DepthChartFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(Group2DepthChartMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Group2DepthChart.Create);
		}
				#region InsertAll Batch

		/// <summary>
		/// Inserts a list of items.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Group2DepthChart> items)
		{
			return InsertAll(orm, items, null);
		}

		/// <summary>
		/// Inserts a list of items.
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<Group2DepthChart> items)
		{
			return InsertAllAsync(orm, items, null);
		}



		/// <summary>
		/// Inserts a list of items.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			// The items are turned into a RecordData list before the call, so the ORM sees the
			// same order as items. The returned count comes straight from the ORM.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts a list of items.
		/// </summary>
		public static Task<int> InsertAllAsync(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region UpdateAll Batch

		/// <summary>
		/// Updates a list of items.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<Group2DepthChart> items)
		{
			return UpdateAll(orm, items, null);
		}

		/// <summary>
		/// Updates a list of items.
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Group2DepthChart> items)
		{
			return UpdateAllAsync(orm, items, null);
		}



		/// <summary>
		/// Updates a list of items.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			// Batch update by each item's key, with the same optional column list applied to every
			// row.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a list of items.
		/// </summary>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region InsertOrUpdateAll Batch

		/// <summary>
		/// Inserts or updates a list of items.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<Group2DepthChart> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>
		/// Inserts or updates a list of items.
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Group2DepthChart> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}



		/// <summary>
		/// Inserts or updates a list of items.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			// Batch upsert; each record is matched on its own key.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts or updates a list of items.
		/// </summary>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Group2DepthChart> items, IEnumerable<Group2DepthChartFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region DeleteAll Batch

		/// <summary>
		/// Deletes a list of items from the database.
		/// </summary>
		/// <param name="orm">The IOrm object to use for database access.</param>
		/// <param name="items">The list of items to delete.</param>
		/// <returns>The number of rows affected in the database.</returns>
		public static int DeleteAll(IOrm orm, IList<Group2DepthChart> items)
		{
			// Deletes rows by the keys of the given items; other field values are ignored.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Deletes a list of items from the database.
		/// </summary>
		/// <param name="orm">The IOrm object to use for database access.</param>
		/// <param name="items">The list of items to delete.</param>
		/// <returns>The number of rows affected in the database.</returns>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<Group2DepthChart> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		#endregion

		/// <summary>
		/// Field index enums map to ORM column ordinals through their integer value, so enum values
		/// must stay equal to the column positions.
		/// </summary>
		private static int CastFieldIndexToInt(Group2DepthChartFieldIndex index)
		{
			return (int)index;
		}

		private static RecordData GetRecordData(Group2DepthChart item)
		{
			return item.RecordData;
		}
	}
}
