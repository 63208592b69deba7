/*
 * Extension and static methods that move ScheduledTaskToPayload records through an IOrm, handing
 * each item's RecordData to the matching orm call, optionally with a subset of fields. Every
 * operation comes as a sync and an async twin, and the shorter overloads forward to the full ones
 * with null for the field list or false for distinct. Field lists arrive as
 * ScheduledTaskToPayloadFieldIndex values and are turned into ints by CastFieldIndexToInt through
 * Utilities.NullableConvertAll. Find uses GetKey and SetKey to swap the item's PayloadId around a
 * Select. The bulk methods map whole lists to RecordData and back with
 * ScheduledTaskToPayload.Create.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

#endregion

namespace FenlaNor.AMS.Metadata
{
	public static class ScheduledTaskToPayloadOrm
	{
		#region Find methods

		public static Boolean Find(this ScheduledTaskToPayload item, IOrm orm, Int32 payloadId, Boolean mustBeFound)
		{
			return Find(item, orm, payloadId, mustBeFound, null);
		}

		public static Task<Boolean> FindAsync(this ScheduledTaskToPayload item, IOrm orm, Int32 payloadId, Boolean mustBeFound)
		{
			return FindAsync(item, orm, payloadId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row keyed by payloadId into item. The current key is saved first and put back
		/// only when Select returns false, so a miss leaves the key as it was, while a hit leaves
		/// payloadId in place. For example, if an item holding 5 is asked for 9 and nothing is
		/// found, the method returns false and the item holds 5 again. If Select throws, nothing
		/// restores the old key.
		/// </summary>
		public static Boolean Find(this ScheduledTaskToPayload item, IOrm orm, Int32 payloadId, Boolean mustBeFound, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			Int32 savedPayloadId; item.GetKey(out savedPayloadId);
			item.SetKey(payloadId);

			Boolean retval = item.Select(orm, mustBeFound, fieldIndexes);
			
			if (retval)
				return true;
			else
			{
				item.SetKey(savedPayloadId);
				return false;
			}
		}

		/// <summary>
		/// Follows the same save, set and restore sequence as Find, and the restore runs only after
		/// the awaited SelectAsync completes with false.
		/// </summary>
		public static async Task<Boolean> FindAsync(this ScheduledTaskToPayload item, IOrm orm, Int32 payloadId, Boolean mustBeFound, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			Int32 savedPayloadId; item.GetKey(out savedPayloadId);
			item.SetKey(payloadId);

			Boolean retval = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
			
			if (retval)
				return true;
			else
			{
				item.SetKey(savedPayloadId);
				return false;
			}
		}

		#endregion

		#region Select methods

		/// <summary>
		/// Unlike Find, this overload uses whatever PayloadId the item already holds and never
		/// changes the key itself.
		/// </summary>
		public static Boolean Select(this ScheduledTaskToPayload item, IOrm orm, Boolean mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<Boolean> SelectAsync(this ScheduledTaskToPayload item, IOrm orm, Boolean mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		public static Boolean Select(this ScheduledTaskToPayload item, IOrm orm, Boolean mustBeFound, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			// orm.Select receives the string "ScheduledTaskToPayload" alongside the record data
			// and the converted field list; its Boolean result is returned unchanged.
			return orm.Select(item.RecordData, mustBeFound, "ScheduledTaskToPayload", Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> SelectAsync(this ScheduledTaskToPayload item, IOrm orm, Boolean mustBeFound, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "ScheduledTaskToPayload", Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region AddNew methods

		public static void AddNew(this ScheduledTaskToPayload item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this ScheduledTaskToPayload item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// The insert works on the item's own RecordData object, so anything the orm writes into
		/// that data is seen through item afterwards.
		/// </summary>
		public static void AddNew(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region Update methods

		public static Boolean Update(this ScheduledTaskToPayload item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<Boolean> UpdateAsync(this ScheduledTaskToPayload item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Returns the orm's Boolean unchanged; this layer adds no checks of its own, and the same
		/// holds for the InsertOrUpdate pair.
		/// </summary>
		public static Boolean Update(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> UpdateAsync(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdate methods

		public static Boolean InsertOrUpdate(this ScheduledTaskToPayload item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<Boolean> InsertOrUpdateAsync(this ScheduledTaskToPayload item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static Boolean InsertOrUpdate(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Boolean> InsertOrUpdateAsync(this ScheduledTaskToPayload item, IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region Delete methods

		/// <summary>
		/// mustSucceed goes straight to the orm, and what happens on a failed delete is decided
		/// there.
		/// </summary>
		public static Boolean Delete(this ScheduledTaskToPayload item, IOrm orm, Boolean mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(this ScheduledTaskToPayload item, IOrm orm, Boolean mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading the row first. A fresh ScheduledTaskToPayload carrying
		/// only payloadId is built and passed to the instance Delete, so no other field is read
		/// from the database.
		/// </summary>
		public static Boolean Delete(IOrm orm, Int32 payloadId, Boolean mustSucceed)
		{
			ScheduledTaskToPayload item = new ScheduledTaskToPayload();
			item.SetKey(payloadId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<Boolean> DeleteAsync(IOrm orm, Int32 payloadId, Boolean mustSucceed)
		{
			ScheduledTaskToPayload item = new ScheduledTaskToPayload();
			item.SetKey(payloadId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion

		#region Key methods

		/// <summary>
		/// The key is the single value PayloadId. Find and the static Delete reach it only through
		/// this method and GetKey.
		/// </summary>
		public static void SetKey(this ScheduledTaskToPayload item, Int32 payloadId)
		{
			item.PayloadId = payloadId;
		}

		public static void GetKey(this ScheduledTaskToPayload item, out Int32 payloadId)
		{
			payloadId = item.PayloadId;
		}

		#endregion

		#region Bulk methods

		#region FindAll

		/// <summary>
		/// Reads rows through the table metadata rather than through an item, then wraps each
		/// returned RecordData with ScheduledTaskToPayload.Create. The optional arguments default
		/// to null, topLimitCount defaults to -1, and distinct is fixed to false.
		/// </summary>
		public static ScheduledTaskToPayload[] FindAll(IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ScheduledTaskToPayloadFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike FindAll, this async short form has no default values, so all five arguments must
		/// be supplied.
		/// </summary>
		public static Task<ScheduledTaskToPayload[]> FindAllAsync(IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToPayloadFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static ScheduledTaskToPayload[] FindAll(IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToPayloadFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			// orderByFieldIndexes goes through the same int conversion as fieldIndexes, while
			// sqlCondition is passed as given.
			return Utilities.ConvertAll(orm.ReadAll(ScheduledTaskToPayloadMetadata.Invariant, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), ScheduledTaskToPayload.Create);
		}

		public static async Task<ScheduledTaskToPayload[]> FindAllAsync(IOrm orm, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ScheduledTaskToPayloadFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(ScheduledTaskToPayloadMetadata.Invariant, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), ScheduledTaskToPayload.Create);
		}

		#endregion

		#region InsertAll

		public static Int32 InsertAll(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData in list order before the orm call, and the Int32
		/// returned comes from the orm rather than being counted here.
		/// </summary>
		public static Int32 InsertAll(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, (x) => x.RecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> InsertAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, (x) => x.RecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region UpdateAll

		public static Int32 UpdateAll(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static Int32 UpdateAll(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, (x) => x.RecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> UpdateAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, (x) => x.RecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region InsertOrUpdateAll

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static Int32 InsertOrUpdateAll(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			// GetRecordData does the same work as the lambda used by InsertAll and UpdateAll.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items, IEnumerable<ScheduledTaskToPayloadFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<ScheduledTaskToPayloadFieldIndex, Int32>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region DeleteAll
		
		/// <summary>
		/// DeleteAll takes no field list and no mustSucceed flag, unlike the single-item Delete.
		/// </summary>
		public static Int32 DeleteAll(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<Int32> DeleteAllAsync(IOrm orm, IList<ScheduledTaskToPayload> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		#endregion

		#endregion

		#region Conversion methods

		/// <summary>
		/// A plain enum-to-int cast, used as the converter for every field list passed to the orm.
		/// </summary>
		private static int CastFieldIndexToInt(ScheduledTaskToPayloadFieldIndex index)
		{
			return (int)index;
		}

		private static RecordData GetRecordData(ScheduledTaskToPayload item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
