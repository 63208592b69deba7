/*
 * Provides extension and static methods that read and write TrxCricket rows through an IOrm. Each
 * call hands the item's RecordData to the matching IOrm method, or a list of RecordData for the
 * bulk forms. Optional TrxCricketFieldIndex lists are converted to int lists first, and overloads
 * without a field list forward null for it. Each operation comes in a blocking form and a
 * Task-returning form with the same arguments. The four-part key of MatchId, TeamBattingId,
 * InningId and Id is put on an item with SetKey before a lookup or a delete by key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class TrxCricketOrm
	{
		public static bool Find(this TrxCricket item, IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustBeFound)
		{
			return Find(item, orm, matchId, teamBattingId, inningId, id, mustBeFound, null);
		}

		/// <summary>
		/// Task-returning forms call the matching async IOrm member and hand back its task; only
		/// FindAsync, AddNewAsync and FindAllAsync await inside.
		/// </summary>
		public static Task<bool> FindAsync(this TrxCricket item, IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustBeFound)
		{
			return FindAsync(item, orm, matchId, teamBattingId, inningId, id, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row with the given key into item. The current key is saved and the new key is
		/// set on item first, because Select is given only item's RecordData. If Select returns
		/// false, the saved key is put back, so a miss leaves the key as it was, while a hit leaves
		/// item with the new key. The restore runs only on a false return, not when Select throws.
		/// </summary>
		public static bool Find(this TrxCricket item, IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustBeFound, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			int savedMatchId, savedTeamBattingId, savedInningId, savedId;
			GetKey(item, out savedMatchId, out savedTeamBattingId, out savedInningId, out savedId);
			SetKey(item, matchId, teamBattingId, inningId, id);
			if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
			SetKey(item, savedMatchId, savedTeamBattingId, savedInningId, savedId);
			return false;
		}

		/// <summary>
		/// Follows the same save, set and restore sequence as Find, with the restore running after
		/// the awaited select completes with false.
		/// </summary>
		public static async Task<bool> FindAsync(this TrxCricket item, IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustBeFound, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			int savedMatchId, savedTeamBattingId, savedInningId, savedId;
			GetKey(item, out savedMatchId, out savedTeamBattingId, out savedInningId, out savedId);
			SetKey(item, matchId, teamBattingId, inningId, id);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
			SetKey(item, savedMatchId, savedTeamBattingId, savedInningId, savedId);
			return false;
		}

		public static bool Select(this TrxCricket item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this TrxCricket item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads into item's own RecordData under the table name "TrxCricket"; the field list, if
		/// given, is converted to ints first.
		/// </summary>
		public static bool Select(this TrxCricket item, IOrm orm, bool mustBeFound, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "TrxCricket", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this TrxCricket item, IOrm orm, bool mustBeFound, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "TrxCricket", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static void AddNew(this TrxCricket item, IOrm orm)
		{
			AddNew(item, orm, null);
		}

		public static Task AddNewAsync(this TrxCricket item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		/// <summary>
		/// Inserts item's RecordData; unlike Update and InsertOrUpdate, this returns no result from
		/// the orm call.
		/// </summary>
		public static void AddNew(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool Update(this TrxCricket item, IOrm orm)
		{
			return Update(item, orm, null);
		}

		public static Task<bool> UpdateAsync(this TrxCricket item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this TrxCricket item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this TrxCricket item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this TrxCricket item, IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Works from whatever key and data item's RecordData holds at the time; mustSucceed is
		/// passed to the orm unchanged.
		/// </summary>
		public static bool Delete(this TrxCricket item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this TrxCricket item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a new TrxCricket carrying only the given key values, so a row can be deleted
		/// without loading it first.
		/// </summary>
		public static bool Delete(IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustSucceed)
		{
			var item = new TrxCricket();
			SetKey(item, matchId, teamBattingId, inningId, id);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int matchId, int teamBattingId, int inningId, int id, bool mustSucceed)
		{
			var item = new TrxCricket();
			SetKey(item, matchId, teamBattingId, inningId, id);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// Writes the four key properties in one call; Find and the keyed Delete rely on it to put
		/// the target key on an item.
		/// </summary>
		public static void SetKey(this TrxCricket item, int matchId, int teamBattingId, int inningId, int id)
		{
			item.MatchId = matchId;
			item.TeamBattingId = teamBattingId;
			item.InningId = inningId;
			item.Id = id;
		}

		/// <summary>
		/// Returns the key as four out values so that Find can restore it after a failed lookup.
		/// </summary>
		public static void GetKey(this TrxCricket item, out int matchId, out int teamBattingId, out int inningId, out int id)
		{
			matchId = item.MatchId;
			teamBattingId = item.TeamBattingId;
			inningId = item.InningId;
			id = item.Id;
		}

		/// <summary>
		/// Only this overload has defaults: every filter argument may be left out, topLimitCount
		/// defaults to -1, and distinct is always false here.
		/// </summary>
		public static TrxCricket[] FindAll(IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<TrxCricketFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<TrxCricket[]> FindAllAsync(IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxCricketFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// The orm reads records against TrxCricketMetadata.Invariant, and TrxCricket.Create turns
		/// each returned record into a new TrxCricket. Both field lists are converted to ints
		/// before the call, and sqlCondition is passed on as given.
		/// </summary>
		public static TrxCricket[] FindAll(IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(orm.ReadAll(TrxCricketMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), TrxCricket.Create);
		}

		/// <summary>
		/// Works like FindAll, but the conversion to TrxCricket objects happens after the awaited
		/// read completes.
		/// </summary>
		public static async Task<TrxCricket[]> FindAllAsync(IOrm orm, IEnumerable<TrxCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrxCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(TrxCricketMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), TrxCricket.Create);
		}

		public static int InsertAll(IOrm orm, IList<TrxCricket> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<TrxCricket> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Bulk forms map each item to its RecordData and pass the whole list in one orm call; the
		/// returned int is whatever the orm reports.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<TrxCricket> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<TrxCricket> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<TrxCricket> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<TrxCricket> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<TrxCricket> items, IEnumerable<TrxCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other bulk operations, deletes take no field list.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<TrxCricket> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<TrxCricket> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// The orm receives each TrxCricketFieldIndex value's underlying integer as the field
		/// number.
		/// </summary>
		internal static int CastFieldIndexToInt(TrxCricketFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Serves as the method group passed to Utilities.ConvertAll, so the bulk methods can turn
		/// items into RecordData.
		/// </summary>
		private static RecordData GetRecordData(TrxCricket item)
		{
			return item.RecordData;
		}
	}
}
