/*
 * Extension and static methods map SCEntitySessionExerciseHistory objects onto an IOrm, with a
 * blocking and a Task-returning form of each operation. Every call hands the item's RecordData, or
 * a list built from many items' RecordData, to the matching IOrm method. Typed field-index enums
 * are turned into ints through CastFieldIndexToInt on the way. Single-item overloads without a
 * fieldIndexes argument forward null to the fuller overload. Find and the static Delete first
 * write the two-part key (HistoryId plus EntitySessionExerciseId) with SetKey, so the orm call
 * acts on whatever key the item holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using DalneTor.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Holds no state of its own; each method works only on the item or list passed in and on the
	/// given IOrm.
	/// </summary>
	public static class SCEntitySessionExerciseHistoryOrm
	{
		#region FindMethods

		public static bool Find(this SCEntitySessionExerciseHistory item, IOrm orm, int historyId, int entitySessionExerciseId, bool mustBeFound)
		{
			return Find(item, orm, historyId, entitySessionExerciseId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this SCEntitySessionExerciseHistory item, IOrm orm, int historyId, int entitySessionExerciseId, bool mustBeFound)
		{
			return FindAsync(item, orm, historyId, entitySessionExerciseId, mustBeFound, null);
		}

		/// <summary>
		/// Searches by a given key without losing the item's own key on a miss. The current
		/// HistoryId and EntitySessionExerciseId are saved and replaced by the requested pair, then
		/// Select runs. Example: an item keyed (5, 9) searched for (7, 2) keeps (7, 2) if a row is
		/// found, and goes back to (5, 9) if Select returns false.
		/// </summary>
		public static bool Find(this SCEntitySessionExerciseHistory item, IOrm orm, int historyId, int entitySessionExerciseId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			int savedHistoryId;
			int savedEntitySessionExerciseId;
			GetKey(item, out savedHistoryId, out savedEntitySessionExerciseId);

			SetKey(item, historyId, entitySessionExerciseId);
			if (Select(item, orm, mustBeFound, fieldIndexes)) return true;

			// The restore runs only on a false result; an exception from Select skips it and
			// leaves the requested key in the item.
			SetKey(item, savedHistoryId, savedEntitySessionExerciseId);
			return false;
		}

		/// <summary>
		/// Same save, swap and restore order as Find, but the restore happens only after the
		/// awaited SelectAsync completes, so other code reading the item meanwhile sees the
		/// requested key.
		/// </summary>
		public static async Task<bool> FindAsync(this SCEntitySessionExerciseHistory item, IOrm orm, int historyId, int entitySessionExerciseId, bool mustBeFound, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			int savedHistoryId;
			int savedEntitySessionExerciseId;
			GetKey(item, out savedHistoryId, out savedEntitySessionExerciseId);

			SetKey(item, historyId, entitySessionExerciseId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;

			SetKey(item, savedHistoryId, savedEntitySessionExerciseId);
			return false;
		}
		#endregion

		#region SelectMethods

		public static bool Select(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		public static bool Select(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			// Loads by whatever key is already in the item, so SetKey or Find comes first. The
			// record is named here by a literal string, while FindAll names it through
			// SCEntitySessionExerciseHistoryMetadata.Invariant.
			return orm.Select(item.RecordData, mustBeFound, "SCEntitySessionExerciseHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustBeFound, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "SCEntitySessionExerciseHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region  AddNewMethods

		public static void AddNew(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		public static void AddNew(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			// Inserts the item's RecordData as it stands; nothing here sets or checks the key
			// first.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region UpdateMethods

		public static bool Update(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			// The bool comes straight from IOrm.Update; this wrapper adds no check of its own.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region InsertOrUpdateMethods

		public static bool InsertOrUpdate(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExerciseHistory item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this SCEntitySessionExerciseHistory item, IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region DeleteMethods

		public static bool Delete(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustSucceed)
		{
			// mustSucceed is passed unchanged to the orm, which decides what a failed delete does.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this SCEntitySessionExerciseHistory item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by key without loading a row first. A fresh item receives only HistoryId and
		/// EntitySessionExerciseId through SetKey, and the instance Delete hands its RecordData to
		/// the orm. Every other field keeps the value a new SCEntitySessionExerciseHistory starts
		/// with.
		/// </summary>
		public static bool Delete(IOrm orm, int historyId, int entitySessionExerciseId, bool mustSucceed)
		{
			var item = new SCEntitySessionExerciseHistory();
			SetKey(item, historyId, entitySessionExerciseId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int historyId, int entitySessionExerciseId, bool mustSucceed)
		{
			var item = new SCEntitySessionExerciseHistory();
			SetKey(item, historyId, entitySessionExerciseId);
			return DeleteAsync(item, orm, mustSucceed);
		}
		#endregion

		#region KeyMethods

		/// <summary>
		/// Writes both parts of the composite key; Find and the static Delete rely on this to point
		/// the item at a row before calling the orm.
		/// </summary>
		public static void SetKey(this SCEntitySessionExerciseHistory item, int historyId, int entitySessionExerciseId)
		{
			item.HistoryId = historyId;
			item.EntitySessionExerciseId = entitySessionExerciseId;
		}

		/// <summary>
		/// Reads the key into out parameters so Find can put it back after a miss.
		/// </summary>
		public static void GetKey(this SCEntitySessionExerciseHistory item, out int historyId, out int entitySessionExerciseId)
		{
			historyId = item.HistoryId;
			entitySessionExerciseId = item.EntitySessionExerciseId;
		}
		#endregion

		#region FindAllMethods

		/// <summary>
		/// Only this blocking overload has defaults, so FindAll(orm) alone compiles, while
		/// FindAllAsync needs all five values. Both pass distinct as false, and topLimitCount is
		/// handed through unchanged.
		/// </summary>
		public static SCEntitySessionExerciseHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<SCEntitySessionExerciseHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static SCEntitySessionExerciseHistory[] FindAll(IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Reads rows described by SCEntitySessionExerciseHistoryMetadata.Invariant, passing
			// sqlCondition as given and both index lists cast to ints. It then wraps each returned
			// record with SCEntitySessionExerciseHistory.Create, keeping the orm's order.
			return orm.ReadAll(SCEntitySessionExerciseHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(SCEntitySessionExerciseHistory.Create);
		}

		public static async Task<SCEntitySessionExerciseHistory[]> FindAllAsync(IOrm orm, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The await is parenthesized so ConvertAll runs on the finished result rather than on
			// the Task.
			return (await orm.ReadAllAsync(SCEntitySessionExerciseHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(SCEntitySessionExerciseHistory.Create);
		}
		#endregion

		#region InsertAllMethods

		public static int InsertAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			// Collects each item's RecordData in list order with GetRecordData and makes a single
			// orm call with the whole list; the int returned is the orm's own result.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region UpdateAllMethods

		public static int UpdateAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region InsertOrUpdateAllMethods

		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items, IEnumerable<SCEntitySessionExerciseHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		#endregion

		#region DeleteAllMethods

		public static int DeleteAll(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			// Unlike the single-item Delete, this takes no mustSucceed flag; the list of
			// RecordData goes to the orm as is.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<SCEntitySessionExerciseHistory> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		#endregion

		#region PrivateMethods

		/// <summary>
		/// The enum's numeric value is what the orm receives as the field index, so renumbering
		/// SCEntitySessionExerciseHistoryFieldIndex members changes which field each name reaches.
		/// </summary>
		private static int CastFieldIndexToInt(SCEntitySessionExerciseHistoryFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method-group form of item.RecordData, used with ConvertAll by the bulk methods.
		/// </summary>
		private static RecordData GetRecordData(SCEntitySessionExerciseHistory item)
		{
			return item.RecordData;
		}
		#endregion
	}
}
