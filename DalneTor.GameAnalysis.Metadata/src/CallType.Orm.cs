/*
 * Extension and static helpers that load and save CallType records through an IOrm. Each instance
 * method either forwards to the overload that takes field indexes, passing null, or hands
 * item.RecordData to the matching orm call. Typed CallTypeFieldIndex lists are converted to ints
 * along the way. Find temporarily swaps the item's key to the requested code and selects, putting
 * the old key back when nothing is selected. Static bulk methods turn lists of CallType into
 * RecordData through GetRecordData, and FindAll wraps each returned record with CallType.Create.
 * Every Async method mirrors its synchronous twin step for step.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using DalneTor;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class CallTypeOrm
	{
		/// <summary>
		/// Passes null as the field index list. How the orm treats a null list is decided by IOrm,
		/// not here.
		/// </summary>
		public static bool Find(this CallType item, IOrm orm, string callTypeCode, bool mustBeFound)
		{
			return Find(item, orm, callTypeCode, mustBeFound, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> FindAsync(this CallType item, IOrm orm, string callTypeCode, bool mustBeFound)
		{
			return FindAsync(item, orm, callTypeCode, mustBeFound, null);
		}

		/// <summary>
		/// Loads the record whose key is callTypeCode into this same instance. On success the item
		/// keeps the new key and whatever Select loaded. On a miss only the key is put back, so a
		/// caller can retry with another code.
		/// </summary>
		public static bool Find(this CallType item, IOrm orm, string callTypeCode, bool mustBeFound, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			// The current key is captured first because SetKey overwrites it and the miss path
			// needs the old value.
			string savedCallTypeCode;
			item.GetKey(out savedCallTypeCode);
			item.SetKey(callTypeCode);

			// Nothing here catches exceptions, so if Select throws, the item is left holding
			// callTypeCode as its key.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// Example: an item keyed "A" calls Find with "B" and nothing is found, so it returns
			// false with CallTypeCode back at "A".
			item.SetKey(savedCallTypeCode);
			return false;
		}

		/// <returns>Returns an awaitable task.</returns>
		public static async Task<bool> FindAsync(this CallType item, IOrm orm, string callTypeCode, bool mustBeFound, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			string savedCallTypeCode;
			item.GetKey(out savedCallTypeCode);
			item.SetKey(callTypeCode);

			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedCallTypeCode);
			return false;
		}

		public static bool Select(this CallType item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> SelectAsync(this CallType item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// The table name "CallType" is passed as a literal alongside the record. fieldIndexes is
		/// converted enum-by-enum to ints through CastFieldIndexToInt before reaching the orm.
		/// </summary>
		public static bool Select(this CallType item, IOrm orm, bool mustBeFound, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "CallType", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> SelectAsync(this CallType item, IOrm orm, bool mustBeFound, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "CallType", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this CallType item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task AddNewAsync(this CallType item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts the item's RecordData. The field index list, converted to ints, is handed to
		/// orm.Insert unchanged.
		/// </summary>
		public static void AddNew(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static async Task AddNewAsync(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this CallType item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> UpdateAsync(this CallType item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> UpdateAsync(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this CallType item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> InsertOrUpdateAsync(this CallType item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		/// <summary>
		/// Delegates the choice between insert and update entirely to orm.InsertOrUpdate. The bool
		/// it reports is passed back untouched.
		/// </summary>
		public static bool InsertOrUpdate(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> InsertOrUpdateAsync(this CallType item, IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Hands the whole RecordData to orm.Delete. mustSucceed is forwarded as is, so its effect
		/// is decided by the orm.
		/// </summary>
		public static bool Delete(this CallType item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> DeleteAsync(this CallType item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key alone. It builds a blank CallType with only CallTypeCode set, so no prior
		/// load is needed.
		/// </summary>
		public static bool Delete(IOrm orm, string callTypeCode, bool mustSucceed)
		{
			var key = new CallType();
			key.SetKey(callTypeCode);
			return key.Delete(orm, mustSucceed);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<bool> DeleteAsync(IOrm orm, string callTypeCode, bool mustSucceed)
		{
			var key = new CallType();
			key.SetKey(callTypeCode);
			return key.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// The key of a CallType is the single CallTypeCode field. Find and the static Delete rely
		/// on this method to set it.
		/// </summary>
		public static void SetKey(this CallType item, string callTypeCode)
		{
			item.CallTypeCode = callTypeCode;
		}

		/// <summary>
		/// Exposes the key through an out parameter, which lets Find save and later restore it.
		/// </summary>
		public static void GetKey(this CallType item, out string callTypeCode)
		{
			callTypeCode = item.CallTypeCode;
		}

		/// <summary>
		/// Defaults are no field list, no condition, no ordering, a topLimitCount of -1 and
		/// distinct false. The async overload below declares no defaults, so each argument must be
		/// given there.
		/// </summary>
		public static CallType[] FindAll(IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<CallTypeFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<CallType[]> FindAllAsync(IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CallTypeFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static CallType[] FindAll(IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CallTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// CallTypeMetadata.Invariant tells ReadAll which record layout to produce. Each
			// RecordData it returns is then wrapped into a CallType by CallType.Create.
			return Utilities.ConvertAll(
				orm.ReadAll(CallTypeMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				CallType.Create
			);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static async Task<CallType[]> FindAllAsync(IOrm orm, IEnumerable<CallTypeFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<CallTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(CallTypeMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
				CallType.Create
			);
		}

		public static int InsertAll(IOrm orm, IList<CallType> items)
		{
			return InsertAll(orm, items, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<CallType> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Each item is reduced to its RecordData before the batch call. The int result is whatever
		/// orm.InsertAll returns.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<CallType> items)
		{
			return UpdateAll(orm, items, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<CallType> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<CallType> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<CallType> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<CallType> items, IEnumerable<CallTypeFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other bulk operations, deleting has no field index overload and passes only
		/// the records.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<CallType> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <returns>Returns an awaitable task.</returns>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<CallType> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Turns a typed field index into the plain int form that the IOrm methods take.
		/// </summary>
		private static int CastFieldIndexToInt(CallTypeFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as the converter when a list of CallType items is turned into the RecordData list
		/// the bulk orm calls expect.
		/// </summary>
		private static RecordData GetRecordData(CallType item)
		{
			return item.RecordData;
		}
	}
}
