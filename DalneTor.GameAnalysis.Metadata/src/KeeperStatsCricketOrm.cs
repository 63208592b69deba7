/*
 * Reads and writes KeeperStatsCricket records through an IOrm. Each operation hands the item's
 * RecordData to the matching IOrm call, converting any KeeperStatsCricketFieldIndex values to ints
 * with CastFieldIndexToInt; overloads without field indexes pass null for them. Find puts the
 * four-part key (player, match, team, inning) on the item before selecting, and puts the previous
 * key back if the select returns false. Bulk methods map each item in a list to its RecordData,
 * while FindAll builds new items from the records ReadAll returns. Every operation that calls the
 * IOrm has an async twin with the same steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class KeeperStatsCricketOrm
	{
		/// <summary>
		/// Forwards to the full Find with null field indexes. On success the item keeps the
		/// requested key.
		/// </summary>
		public static bool Find(this KeeperStatsCricket item,
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound)
		{
			return item.Find(orm, playerId, matchId, teamId, inningId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this KeeperStatsCricket item,
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound)
		{
			return item.FindAsync(orm, playerId, matchId, teamId, inningId, mustBeFound, null);
		}

		/// <summary>
		/// The item itself is the lookup target: its key is overwritten and Select fills it from
		/// the IOrm. If Select returns true, the item keeps the new key and the loaded data. If it
		/// returns false, only the four key fields are put back; other fields are whatever Select
		/// left. There is no try/finally, so if Select throws, the item keeps the requested key.
		/// </summary>
		public static bool Find(this KeeperStatsCricket item,
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			int savedPlayerId;
			int savedMatchId;
			int savedTeamId;
			int savedInningId;
			// The current key is read before SetKey overwrites it, so that a miss can put the item
			// back under its previous key.
			item.GetKey(out savedPlayerId, out savedMatchId, out savedTeamId, out savedInningId);
			item.SetKey(playerId, matchId, teamId, inningId);

			if(item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			// Runs only when Select returned false.
			item.SetKey(savedPlayerId, savedMatchId, savedTeamId, savedInningId);
			return false;
		}

		public static async Task<bool> FindAsync(this KeeperStatsCricket item,
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			int savedPlayerId;
			int savedMatchId;
			int savedTeamId;
			int savedInningId;
			item.GetKey(out savedPlayerId, out savedMatchId, out savedTeamId, out savedInningId);
			item.SetKey(playerId, matchId, teamId, inningId);

			// The old key is put back only after the awaited select finishes, so until then the
			// item carries the requested key.
			if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}

			item.SetKey(savedPlayerId, savedMatchId, savedTeamId, savedInningId);
			return false;
		}

		public static bool Select(this KeeperStatsCricket item,
			IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this KeeperStatsCricket item,
			IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		public static bool Select(this KeeperStatsCricket item,
			IOrm orm, bool mustBeFound,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// The literal "KeeperStatsCricket" is passed with the record to the IOrm select. Field
			// indexes are converted one by one with CastFieldIndexToInt.
			return orm.Select(item.RecordData, mustBeFound,
				"KeeperStatsCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this KeeperStatsCricket item,
			IOrm orm, bool mustBeFound,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound,
				"KeeperStatsCricket", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew(this KeeperStatsCricket item,
			IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this KeeperStatsCricket item,
			IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		public static void AddNew(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// Field indexes are converted to ints the same way as in Select before the insert.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update(this KeeperStatsCricket item,
			IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this KeeperStatsCricket item,
			IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		public static bool Update(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// Returns the bool from IOrm.Update unchanged.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate(this KeeperStatsCricket item,
			IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this KeeperStatsCricket item,
			IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		public static bool InsertOrUpdate(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// Returns the bool from IOrm.InsertOrUpdate unchanged.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this KeeperStatsCricket item,
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Unlike the other single-item operations, Delete has no field-index overload and passes
		/// mustSucceed instead.
		/// </summary>
		public static bool Delete(this KeeperStatsCricket item,
			IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this KeeperStatsCricket item,
			IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a new KeeperStatsCricket and sets only its four key fields. Every other field
		/// keeps the value a new instance has. Then it delegates to the item-based Delete.
		/// </summary>
		public static bool Delete(
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustSucceed)
		{
			var item = new KeeperStatsCricket();
			item.SetKey(playerId, matchId, teamId, inningId);
			return Delete(item, orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(
			IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustSucceed)
		{
			var item = new KeeperStatsCricket();
			item.SetKey(playerId, matchId, teamId, inningId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// Writes the key fields in the order PlayerId, MatchId, TeamId, InningId. GetKey reads
		/// them in the same order, and Find depends on the two orders matching when it saves and
		/// puts back a key.
		/// </summary>
		public static void SetKey(this KeeperStatsCricket item, int playerId, int matchId, int teamId, int inningId)
		{
			item.PlayerId = playerId;
			item.MatchId = matchId;
			item.TeamId = teamId;
			item.InningId = inningId;
		}

		public static void GetKey(this KeeperStatsCricket item, out int playerId, out int matchId, out int teamId, out int inningId)
		{
			playerId = item.PlayerId;
			matchId = item.MatchId;
			teamId = item.TeamId;
			inningId = item.InningId;
		}

		/// <summary>
		/// With the defaults, FindAll(orm) calls ReadAll(Invariant, null, null, null, -1, false).
		/// That means no field list, no condition, no ordering, a top limit of -1 and distinct off.
		/// </summary>
		public static KeeperStatsCricket[] FindAll(
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes = null,
			string sqlCondition = null, IEnumerable<KeeperStatsCricketFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Unlike the synchronous overload, this one has no default values, so callers must pass
		/// all four arguments.
		/// </summary>
		public static Task<KeeperStatsCricket[]> FindAllAsync(
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<KeeperStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static KeeperStatsCricket[] FindAll(
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<KeeperStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Each record ReadAll returns for KeeperStatsCricketMetadata.Invariant becomes a new
			// item via KeeperStatsCricket.Create. The array keeps the order the IOrm returned. The
			// select fields and the order-by fields are converted separately.
			return orm.ReadAll(KeeperStatsCricketMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount, distinct).ConvertAll(KeeperStatsCricket.Create);
		}

		public static async Task<KeeperStatsCricket[]> FindAllAsync(
			IOrm orm, IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes,
			string sqlCondition, IEnumerable<KeeperStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The ReadAllAsync task is awaited before ConvertAll, because the conversion needs the
			// records themselves.
			return (await orm.ReadAllAsync(KeeperStatsCricketMetadata.Invariant,
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
				topLimitCount, distinct)).ConvertAll(KeeperStatsCricket.Create);
		}

		public static int InsertAll(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// The items are turned into a sequence of their RecordData before the call. The int result
		/// is whatever IOrm.InsertAll returns.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// Same mapping as InsertAll. The int comes from IOrm.UpdateAll.
			return orm.UpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			// Same mapping as InsertAll. The int comes from IOrm.InsertOrUpdateAll.
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<KeeperStatsCricket> items,
			IEnumerable<KeeperStatsCricketFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int DeleteAll(IOrm orm, IList<KeeperStatsCricket> items)
		{
			// DeleteAll takes no field indexes; only each item's RecordData is passed.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<KeeperStatsCricket> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		#region Utilities

		/// <summary>
		/// The IOrm receives the enum's underlying integer. Renumbering or reordering
		/// KeeperStatsCricketFieldIndex therefore changes which fields every select, insert, update
		/// and order-by refers to.
		/// </summary>
		static int CastFieldIndexToInt(KeeperStatsCricketFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as the converter for ConvertAll, so each bulk operation sends the IOrm the items'
		/// RecordData objects rather than the items.
		/// </summary>
		static RecordData GetRecordData(KeeperStatsCricket item)
		{
			return item.RecordData;
		}

		#endregion
	}
}
