/*
 * Extension and static methods load, save and delete PlayerStatsCricket rows through an IOrm by
 * handing it the item's RecordData, so the database work itself happens inside the orm. Each
 * operation comes as a synchronous and asynchronous pair. The shorter overloads forward to longer
 * ones with null field indexes; the FindAll overloads that lack the flag pass distinct as false.
 * Field index enum values are cast to int on the way in, and the bulk methods turn each item into
 * its RecordData first. Find writes the requested key into the item before selecting and puts the
 * old key back when the select returns false.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata {
	
	// =================================================================================
	// CLASS: PlayerStatsCricket methods
	// =================================================================================
	public static class PlayerStatsCricketOrm {
		
		// =================================================================================
		// FIND(MAIN KEY) [Synchronous]
		// =================================================================================
		public static bool Find(this PlayerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, bool mustBeFound) {
			// Forwards with null field indexes; how null is then treated is decided by
			// NullableConvertAll and the orm's Select, not here.
			return Find(item, orm, playerId, matchId, teamId, mustBeFound, null);
		}
		
		// =================================================================================
		// FIND(MAIN KEY) [Asynchronous]
		// =================================================================================
		public static Task<bool> FindAsync(this PlayerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, bool mustBeFound) {
			// Same forwarding as the synchronous Find; the inner task is returned without an
			// await, so the state machine lives only in the longer overload.
			return FindAsync(item, orm, playerId, matchId, teamId, mustBeFound, null);
		}
		
		// =================================================================================
		// FIND(MAIN KEY, PARTIAL READ) [Synchronous]
		// =================================================================================
		public static bool Find(this PlayerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, bool mustBeFound, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			
			// Save the old key values.
			int OldKey_playerId;
			// The three locals hold the caller's current key so that a failed lookup can leave the
			// item keyed as it was.
			int OldKey_matchId;
			int OldKey_teamId;
			// The key is copied out before SetKey runs, because SetKey overwrites the same three
			// fields that the item then carries into Select.
			GetKey(item, out OldKey_playerId, out OldKey_matchId, out OldKey_teamId);
			// The requested key must be on the item before Select, since Select receives only the
			// item's RecordData and no separate key.
			SetKey(item, playerId, matchId, teamId);
			
			// On true the item keeps the new key and whatever Select read into it. Example: an
			// item keyed (1,2,3) that calls Find with 7,8,9 and succeeds is keyed (7,8,9)
			// afterwards.
			if (Select(item, orm, mustBeFound, fieldIndexes)) {
				// The old key is deliberately not restored on success; callers keep working with
				// the row just found.
				return true;
			}
			// Restore the old key value.
			SetKey(item, OldKey_playerId, OldKey_matchId, OldKey_teamId);
			// Reached only after the old key is written back, so a failed lookup of (7,8,9) leaves
			// an item keyed (1,2,3) still keyed (1,2,3); only the three key fields are restored by
			// this method.
			return false;
		}
		
		// =================================================================================
		// FIND(MAIN KEY, PARTIAL READ) [Asynchronous]
		// =================================================================================
		public static async Task<bool> FindAsync(this PlayerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, bool mustBeFound, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			
			// Save the old key values.
			int OldKey_playerId;
			int OldKey_matchId;
			int OldKey_teamId;
			// Same save, set, select, restore order as Find. The old key stays in locals across
			// the await, so the restore runs only after SelectAsync has completed.
			GetKey(item, out OldKey_playerId, out OldKey_matchId, out OldKey_teamId);
			// The new key has to be written before the await starts the read, or SelectAsync would
			// use the old one.
			SetKey(item, playerId, matchId, teamId);
			
			// Awaited rather than returned, because the restore below depends on the result.
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			// Restore the old key value.
			SetKey(item, OldKey_playerId, OldKey_matchId, OldKey_teamId);
			// Returns false with the old key back in place, the same contract as the synchronous
			// Find.
			return false;
		}
		
		// =================================================================================
		// SELECT() [Synchronous]
		// =================================================================================
		public static bool Select(this PlayerStatsCricket item, IOrm orm, bool mustBeFound) {
			// Select reads by whatever key the item already holds; use Find instead to read by an
			// explicit key.
			return Select(item, orm, mustBeFound, null);
		}
		
		// =================================================================================
		// SELECT() [Asynchronous]
		// =================================================================================
		public static Task<bool> SelectAsync(this PlayerStatsCricket item, IOrm orm, bool mustBeFound) {
			// Asynchronous twin of the short Select, with the same null field indexes.
			return SelectAsync(item, orm, mustBeFound, null);
		}
		
		// =================================================================================
		// SELECT() [Synchronous]
		// =================================================================================
		public static bool Select(this PlayerStatsCricket item, IOrm orm, bool mustBeFound, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the read.
			return orm.Select(item.RecordData, mustBeFound, "PlayerStatsCricket", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// SELECT() [Asynchronous]
		// =================================================================================
		public static Task<bool> SelectAsync(this PlayerStatsCricket item, IOrm orm, bool mustBeFound, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the read.
			return orm.SelectAsync(item.RecordData, mustBeFound, "PlayerStatsCricket", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// ADD NEW [Synchronous]
		// =================================================================================
		public static void AddNew(this PlayerStatsCricket item, IOrm orm) {
			// Forwards null field indexes, so the insert is made with whatever NullableConvertAll
			// and Insert produce for null.
			AddNew(item, orm, null);
		}
		
		// =================================================================================
		// ADD NEW [Asynchronous]
		// =================================================================================
		public static Task AddNewAsync(this PlayerStatsCricket item, IOrm orm) {
			// Returns the inner task directly; the awaiting happens in the longer AddNewAsync.
			return AddNewAsync(item, orm, null);
		}
		
		// =================================================================================
		// ADD NEW [Synchronous]
		// =================================================================================
		public static void AddNew(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the insert.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// ADD NEW [Asynchronous]
		// =================================================================================
		public static async Task AddNewAsync(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the insert.
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// UPDATE [Synchronous]
		// =================================================================================
		public static bool Update(this PlayerStatsCricket item, IOrm orm) {
			// The bool result comes from the orm's Update unchanged.
			return Update(item, orm, null);
		}
		
		// =================================================================================
		// UPDATE [Asynchronous]
		// =================================================================================
		public static Task<bool> UpdateAsync(this PlayerStatsCricket item, IOrm orm) {
			// Asynchronous twin, also with null field indexes.
			return UpdateAsync(item, orm, null);
		}
		
		// =================================================================================
		// UPDATE [Synchronous]
		// =================================================================================
		public static bool Update(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the update.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// UPDATE [Asynchronous]
		// =================================================================================
		public static Task<bool> UpdateAsync(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the update.
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// INSERT OR UPDATE [Synchronous]
		// =================================================================================
		public static bool InsertOrUpdate(this PlayerStatsCricket item, IOrm orm) {
			// The choice between insert and update is made by the orm, not here; the result is
			// returned as given.
			return InsertOrUpdate(item, orm, null);
		}
		
		// =================================================================================
		// INSERT OR UPDATE [Asynchronous]
		// =================================================================================
		public static Task<bool> InsertOrUpdateAsync(this PlayerStatsCricket item, IOrm orm) {
			// Asynchronous twin of the short InsertOrUpdate.
			return InsertOrUpdateAsync(item, orm, null);
		}
		
		// =================================================================================
		// INSERT OR UPDATE [Synchronous]
		// =================================================================================
		public static bool InsertOrUpdate(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the insert or update.
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// INSERT OR UPDATE [Asynchronous]
		// =================================================================================
		public static Task<bool> InsertOrUpdateAsync(this PlayerStatsCricket item, IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Perform the insert or update.
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// DELETE(ITEM) [Synchronous]
		// =================================================================================
		public static bool Delete(this PlayerStatsCricket item, IOrm orm, bool mustSucceed) {
			// Passes the whole RecordData, so the orm works out from the record which row to
			// remove. mustSucceed and the bool result are passed straight through.
			return orm.Delete(item.RecordData, mustSucceed);
		}
		
		// =================================================================================
		// DELETE(ITEM) [Asynchronous]
		// =================================================================================
		public static Task<bool> DeleteAsync(this PlayerStatsCricket item, IOrm orm, bool mustSucceed) {
			// Returns the orm's task without awaiting it.
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		
		// =================================================================================
		// DELETE(MAIN KEY) [Synchronous]
		// =================================================================================
		public static bool Delete(IOrm orm, int playerId, int matchId, int teamId, bool mustSucceed) {
			// A static method, not an extension: it builds a throwaway item only to carry the key,
			// so a caller can delete a row without loading it first.
			PlayerStatsCricket item = new PlayerStatsCricket();
			// Only the key is set; every other field keeps whatever a new PlayerStatsCricket
			// starts with.
			SetKey(item, playerId, matchId, teamId);
			// Reuses the item overload, so both delete paths reach orm.Delete in the same way.
			return Delete(item, orm, mustSucceed);
		}
		
		// =================================================================================
		// DELETE(MAIN KEY) [Asynchronous]
		// =================================================================================
		public static Task<bool> DeleteAsync(IOrm orm, int playerId, int matchId, int teamId, bool mustSucceed) {
			// Same throwaway item as the synchronous key delete.
			PlayerStatsCricket item = new PlayerStatsCricket();
			// The key has to be on the item before DeleteAsync starts.
			SetKey(item, playerId, matchId, teamId);
			// The task from the item overload is returned directly.
			return DeleteAsync(item, orm, mustSucceed);
		}
		
		// =================================================================================
		// SET KEY
		// =================================================================================
		public static void SetKey(this PlayerStatsCricket item, int playerId, int matchId, int teamId) {
			// Writes the same three fields that GetKey reads, in the same order. Find relies on
			// the two methods to save and restore a key, so a change to the key must touch both.
			item.PlayerId = playerId;
			item.MatchId = matchId;
			item.TeamId = teamId;
		}
		
		// =================================================================================
		// GET KEY
		// =================================================================================
		public static void GetKey(this PlayerStatsCricket item, out int playerId, out int matchId, out int teamId) {
			// The out parameters hand back the current key values; Find keeps them in locals for
			// its restore step.
			playerId = item.PlayerId;
			matchId = item.MatchId;
			teamId = item.TeamId;
		}
		
		// =================================================================================
		// FIND ALL
		// =================================================================================
		public static PlayerStatsCricket[] FindAll(IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PlayerStatsCricketFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
			// Only this FindAll has default arguments. Called with just the orm, it passes null
			// field lists, a null condition, a topLimitCount of -1 and distinct as false through
			// to the full overload.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		
		// =================================================================================
		// FIND ALL
		// =================================================================================
		public static Task<PlayerStatsCricket[]> FindAllAsync(IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount) {
			// The asynchronous short form has no defaults, so every argument must be given;
			// distinct is fixed to false.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		
		// =================================================================================
		// FIND ALL
		// =================================================================================
		public static PlayerStatsCricket[] FindAll(IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			// ReadAll receives the table's invariant metadata, the field and order-by lists as
			// ints, the sqlCondition text as given, and the limit and distinct flag unchanged.
			// Each returned record is then passed to PlayerStatsCricket.Create to build the result
			// array.
			return Utilities.ConvertAll(orm.ReadAll(PlayerStatsCricketMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PlayerStatsCricket.Create);
		}
		
		// =================================================================================
		// FIND ALL
		// =================================================================================
		public static async Task<PlayerStatsCricket[]> FindAllAsync(IOrm orm, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			// ReadAllAsync is awaited first, so Create runs only after the read task completes;
			// the conversion itself is synchronous.
			return Utilities.ConvertAll(await orm.ReadAllAsync(PlayerStatsCricketMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PlayerStatsCricket.Create);
		}
		
		// =================================================================================
		// INSERT ALL [Synchronous]
		// =================================================================================
		public static int InsertAll(IOrm orm, IList<PlayerStatsCricket> items) {
			// Forwards with null field indexes.
			return InsertAll(orm, items, null);
		}
		
		// =================================================================================
		// INSERT ALL [Asynchronous]
		// =================================================================================
		public static Task<int> InsertAllAsync(IOrm orm, IList<PlayerStatsCricket> items) {
			// Asynchronous twin of the short InsertAll.
			return InsertAllAsync(orm, items, null);
		}
		
		// =================================================================================
		// INSERT ALL [Synchronous]
		// =================================================================================
		public static int InsertAll(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Each item is reduced to its RecordData by GetRecordData before the bulk call; the
			// int result is the orm's and is returned as is.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// INSERT ALL [Asynchronous]
		// =================================================================================
		public static Task<int> InsertAllAsync(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// The items are converted synchronously before InsertAllAsync starts, so later changes
			// to the list do not affect the records already handed over.
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// UPDATE ALL [Synchronous]
		// =================================================================================
		public static int UpdateAll(IOrm orm, IList<PlayerStatsCricket> items) {
			// Forwards with null field indexes.
			return UpdateAll(orm, items, null);
		}
		
		// =================================================================================
		// UPDATE ALL [Asynchronous]
		// =================================================================================
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PlayerStatsCricket> items) {
			// Asynchronous twin of the short UpdateAll.
			return UpdateAllAsync(orm, items, null);
		}
		
		// =================================================================================
		// UPDATE ALL [Synchronous]
		// =================================================================================
		public static int UpdateAll(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Same conversion as InsertAll; the orm's int result is returned unchanged.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// UPDATE ALL [Asynchronous]
		// =================================================================================
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Conversion happens before the call, and the task is returned without awaiting.
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// INSERT OR UPDATE ALL [Synchronous]
		// =================================================================================
		public static int InsertOrUpdateAll(IOrm orm, IList<PlayerStatsCricket> items) {
			// Forwards with null field indexes.
			return InsertOrUpdateAll(orm, items, null);
		}
		
		// =================================================================================
		// INSERT OR UPDATE ALL [Asynchronous]
		// =================================================================================
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PlayerStatsCricket> items) {
			// Asynchronous twin of the short InsertOrUpdateAll.
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		
		// =================================================================================
		// INSERT OR UPDATE ALL [Synchronous]
		// =================================================================================
		public static int InsertOrUpdateAll(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// The orm decides per record whether to insert or update; this method only converts
			// the items and field indexes.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// INSERT OR UPDATE ALL [Asynchronous]
		// =================================================================================
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PlayerStatsCricket> items, IEnumerable<PlayerStatsCricketFieldIndex> fieldIndexes) {
			// Conversion happens synchronously, then the orm's task is returned.
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		
		// =================================================================================
		// DELETE ALL [Synchronous]
		// =================================================================================
		public static int DeleteAll(IOrm orm, IList<PlayerStatsCricket> items) {
			// DeleteAll has no field index overload; only the records are passed.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}
		
		// =================================================================================
		// DELETE ALL [Asynchronous]
		// =================================================================================
		public static Task<int> DeleteAllAsync(IOrm orm, IList<PlayerStatsCricket> items) {
			// Asynchronous twin; the records are converted before DeleteAllAsync is called.
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}
		
		// =================================================================================
		// AUXILIARY METHODS
		// =================================================================================
		private static int CastFieldIndexToInt(PlayerStatsCricketFieldIndex index) {
			// Turns an enum value into the plain int position the orm takes. It is passed as a
			// delegate to NullableConvertAll in every method above that accepts field indexes.
			return (int)index;
		}
		/// <summary>
		/// Used as a method group with ConvertAll, which turns a list of items into the records the
		/// bulk orm calls expect.
		/// </summary>
		private static RecordData GetRecordData(PlayerStatsCricket item) {
			return item.RecordData;
		}
	}
}
