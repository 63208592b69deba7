/*
 * Extension and static helpers give FreeReason records their persistence operations by forwarding
 * each request to an IOrm along with the record's RecordData container. Every operation comes in a
 * synchronous and an asynchronous form, and the shorter overloads pass null for the field-index
 * list to the fuller ones. Typed FreeReasonFieldIndex values are turned into plain ints through
 * CastFieldIndexToInt before they reach the ORM, and lists of records are reduced to lists of
 * containers through GetRecordData. Find and FindAsync change the item's key before selecting and
 * put the previous key back when the select reports failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class FreeReasonOrm
	{
		#region Record specific methods

		/// <summary>
		/// Convenience overload that passes null as the field-index list, so the choice of columns
		/// is left to Select and the ORM.
		/// </summary>
		public static bool Find(this FreeReason item, IOrm orm, int freeReasonId, bool mustBeFound)
		{
			return item.Find(orm, freeReasonId, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronous twin of the short Find; it returns the task from the full FindAsync without
		/// awaiting it here.
		/// </summary>
		public static Task<bool> FindAsync(this FreeReason item, IOrm orm, int freeReasonId, bool mustBeFound)
		{
			return item.FindAsync(orm, freeReasonId, mustBeFound, null);
		}

		/// <summary>
		/// Points the item at freeReasonId and loads it through Select. The previous key is read
		/// first so that a failed lookup leaves the item with the key it had: an item holding 5
		/// that is asked for 12, which is not found, ends with key 5 again and the result is false.
		/// Only the key is restored here; other fields are not reset by this method.
		/// </summary>
		public static bool Find(this FreeReason item, IOrm orm, int freeReasonId, bool mustBeFound,
			IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			int oldFreeReasonId;
			item.GetKey(out oldFreeReasonId);

			item.SetKey(freeReasonId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(oldFreeReasonId);
			return false;
		}

		/// <summary>
		/// Same save, set, select and restore sequence as Find, but awaiting SelectAsync; the key
		/// is put back only after the awaited select reports false.
		/// </summary>
		public static async Task<bool> FindAsync(this FreeReason item, IOrm orm, int freeReasonId, bool mustBeFound,
			IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			int savedFreeReasonId;
			item.GetKey(out savedFreeReasonId);

			item.SetKey(freeReasonId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedFreeReasonId);
			return false;
		}

		#endregion

		#region Static Orm methods

		#region Single item member methods

		public static bool Select(this FreeReason item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this FreeReason item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Hands the item's container to the ORM with the table name string FreeReason and the
		/// converted field list, and returns the ORM's bool unchanged. Find relies on this by
		/// setting the key in the container beforehand.
		/// </summary>
		public static bool Select(this FreeReason item, IOrm orm, bool mustBeFound, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "FreeReason",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this FreeReason item, IOrm orm, bool mustBeFound, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "FreeReason",
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this FreeReason item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this FreeReason item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts the item's container and passes the converted field list along with it for the
		/// ORM to apply.
		/// </summary>
		public static void AddNew(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this FreeReason item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this FreeReason item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Sends the container and the optional field list to the ORM; the bool result comes
		/// straight from the ORM.
		/// </summary>
		public static bool Update(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this FreeReason item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this FreeReason item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Single-item insert-or-update; the choice between the two is made by the ORM, not here.
		/// </summary>
		public static bool InsertOrUpdate(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this FreeReason item, IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Forwards mustSucceed unchanged; what a false result means is decided by the ORM.
		/// </summary>
		public static bool Delete(this FreeReason item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this FreeReason item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id without loading the record: a fresh FreeReason is built, only its key is
		/// set, and the instance Delete sends that container to the ORM.
		/// </summary>
		public static bool Delete(IOrm orm, int freeReasonId, bool mustSucceed)
		{
			FreeReason item = new FreeReason();
			item.SetKey(freeReasonId);

			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int freeReasonId, bool mustSucceed)
		{
			FreeReason item = new FreeReason();
			item.SetKey(freeReasonId);

			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key is the single int stored in FreeReasonId; Find uses SetKey and GetKey to swap it
		/// and restore it.
		/// </summary>
		public static void SetKey(this FreeReason item, int freeReasonId)
		{
			item.FreeReasonId = freeReasonId;
		}

		public static void GetKey(this FreeReason item, out int freeReasonId)
		{
			freeReasonId = item.FreeReasonId;
		}

		#endregion

		#region Multiple item member methods

		/// <summary>
		/// Reads many records and wraps each returned RecordData in a FreeReason through
		/// FreeReason.Create. This overload supplies defaults, with null lists and condition and a
		/// topLimitCount of -1, and always asks for non-distinct rows. The async twin has no
		/// defaults.
		/// </summary>
		public static FreeReason[] FindAll(IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes = null, string sqlCondition = null,
			IEnumerable<FreeReasonFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<FreeReason[]> FindAllAsync(IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<FreeReasonFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Both the selected fields and the order-by fields go through the same int conversion,
		/// while sqlCondition is passed on as the given text.
		/// </summary>
		public static FreeReason[] FindAll(IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<FreeReasonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll<RecordData, FreeReason>(orm.ReadAll(FreeReasonMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct), FreeReason.Create);
		}

		public static async Task<FreeReason[]> FindAllAsync(IOrm orm, IEnumerable<FreeReasonFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<FreeReasonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The ORM call is awaited first, then the conversion to FreeReason runs on the
			// finished array.
			return Utilities.ConvertAll<RecordData, FreeReason>(await (orm.ReadAllAsync(FreeReasonMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)), FreeReason.Create);
		}

		public static int InsertAll(IOrm orm, IList<FreeReason> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<FreeReason> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its container before the batch insert; the returned count is
		/// whatever the ORM reports.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<FreeReason> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<FreeReason> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Batch update over the items' containers, with the same optional field list handling as
		/// the single-item Update.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<FreeReason> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FreeReason> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<FreeReason> items, IEnumerable<FreeReasonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Batch delete takes no field list; only the containers are passed.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<FreeReason> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<FreeReason> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#endregion

		#region private Cast/Convert methods

		/// <summary>
		/// The ORM receives field indexes as plain ints, so the numeric value of each enum member
		/// is what identifies the field.
		/// </summary>
		private static int CastFieldIndexToInt(FreeReasonFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method-group target for ConvertAll, so the batch methods can map items to their
		/// containers.
		/// </summary>
		private static RecordData GetRecordData(FreeReason item)
		{
			return item.RecordData;
		}

		#endregion

		#endregion
	}
}
