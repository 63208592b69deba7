/*
 * Extension and static helpers persist PlayerRank records through an IOrm by handing over each
 * item's RecordData. Optional PlayerRankFieldIndex lists are cast to ints and passed along.
 * Single-item calls act on the item's own record. Find first swaps the item's key to the one
 * searched for and puts the old key back when nothing is found. Batch calls map a list of items to
 * their records with GetRecordData, and FindAll wraps the records read back into new PlayerRank
 * objects through PlayerRank.Create. Operations come in sync and Task-returning pairs that make
 * the matching IOrm call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public static class PlayerRankOrm {
    /// <summary>
    /// Saves the current key, sets the wanted one and lets Select load into the same record.
    /// Example: an item keyed (7, 2) calling Find(orm, 9, 3, false) is rekeyed to (9, 3). If Select
    /// returns false, the key goes back to (7, 2) and false is returned; on true, the item keeps
    /// (9, 3) with whatever Select read.
    /// </summary>
    public static bool Find(this PlayerRank item, IOrm orm, int playerId, int rankCategoryId, bool mustBeFound) {
      int oldPlayerId, oldRankCategoryId;
      item.GetKey(out oldPlayerId, out oldRankCategoryId);
      item.SetKey(playerId, rankCategoryId);
      if (item.Select(orm, mustBeFound))
        return true;
      // Only the two key slots are put back; any other slots Select may have written are left as
      // they are.
      item.SetKey(oldPlayerId, oldRankCategoryId);
      return false;
    }

    /// <summary>
    /// Same as the five-argument FindAsync with a null field list.
    /// </summary>
    public static Task<bool> FindAsync(this PlayerRank item, IOrm orm, int playerId, int rankCategoryId, bool mustBeFound) {
      return item.FindAsync(orm, playerId, rankCategoryId, mustBeFound, null);
    }

    /// <summary>
    /// Async twin of Find. The key swap happens before the await and the restore after it, so the
    /// item carries the searched key while the query is in flight.
    /// </summary>
    public static async Task<bool> FindAsync(this PlayerRank item, IOrm orm, int playerId, int rankCategoryId, bool mustBeFound, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      int oldPlayerId, oldRankCategoryId;
      item.GetKey(out oldPlayerId, out oldRankCategoryId);
      item.SetKey(playerId, rankCategoryId);
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(oldPlayerId, oldRankCategoryId);
      return false;
    }

    /// <summary>
    /// Like the first Find, but passes the field list on to Select.
    /// </summary>
    public static bool Find(this PlayerRank item, IOrm orm, int playerId, int rankCategoryId, bool mustBeFound, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      int oldPlayerId, oldRankCategoryId;
      item.GetKey(out oldPlayerId, out oldRankCategoryId);
      item.SetKey(playerId, rankCategoryId);
      if (item.Select(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(oldPlayerId, oldRankCategoryId);
      return false;
    }

    public static Task<bool> SelectAsync(this PlayerRank item, IOrm orm, bool mustBeFound) {
      // Select and SelectAsync give the IOrm the literal name "PlayerRank" alongside the record.
      // The overloads without a field list pass null in its place.
      return orm.SelectAsync(item.RecordData, mustBeFound, "PlayerRank", null);
    }

    public static bool Select(this PlayerRank item, IOrm orm, bool mustBeFound) {
      return orm.Select(item.RecordData, mustBeFound, "PlayerRank", null);
    }

    public static Task<bool> SelectAsync(this PlayerRank item, IOrm orm, bool mustBeFound, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.SelectAsync(item.RecordData, mustBeFound, "PlayerRank", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool Select(this PlayerRank item, IOrm orm, bool mustBeFound, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.Select(item.RecordData, mustBeFound, "PlayerRank", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// The insert overloads without a field list pass null; those with one pass the converted int
    /// list.
    /// </summary>
    public static Task AddNewAsync(this PlayerRank item, IOrm orm) {
      return orm.InsertAsync(item.RecordData, null);
    }

    public static void AddNew(this PlayerRank item, IOrm orm) {
      orm.Insert(item.RecordData, null);
    }

    /// <summary>
    /// Unlike the other Task overloads, this one awaits the IOrm call inside an async method rather
    /// than returning its task directly.
    /// </summary>
    public static async Task AddNewAsync(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static void AddNew(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Update, InsertOrUpdate and Delete return the IOrm's bool unchanged.
    /// </summary>
    public static Task<bool> UpdateAsync(this PlayerRank item, IOrm orm) {
      return orm.UpdateAsync(item.RecordData, null);
    }

    public static bool Update(this PlayerRank item, IOrm orm) {
      return orm.Update(item.RecordData, null);
    }

    public static Task<bool> UpdateAsync(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool Update(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this PlayerRank item, IOrm orm) {
      return orm.InsertOrUpdateAsync(item.RecordData, null);
    }

    public static bool InsertOrUpdate(this PlayerRank item, IOrm orm) {
      return orm.InsertOrUpdate(item.RecordData, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool InsertOrUpdate(this PlayerRank item, IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> DeleteAsync(this PlayerRank item, IOrm orm, bool mustSucceed) {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    public static bool Delete(this PlayerRank item, IOrm orm, bool mustSucceed) {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by key without loading the record first. A new PlayerRank gets only its two key
    /// slots set, with the rest left as a new record has them, and is then passed to the instance
    /// DeleteAsync.
    /// </summary>
    public static Task<bool> DeleteAsync(IOrm orm, int playerId, int rankCategoryId, bool mustSucceed) {
      var item = new PlayerRank();
      item.SetKey(playerId, rankCategoryId);
      return item.DeleteAsync(orm, mustSucceed);
    }

    public static bool Delete(IOrm orm, int playerId, int rankCategoryId, bool mustSucceed) {
      var item = new PlayerRank();
      item.SetKey(playerId, rankCategoryId);
      return item.Delete(orm, mustSucceed);
    }

    /// <summary>
    /// PlayerId goes to slot 0 and RankCategoryId to slot 1. GetKey reads the same two slots back,
    /// which is what lets Find restore a key.
    /// </summary>
    public static void SetKey(this PlayerRank item, int playerId, int rankCategoryId) {
      item.PlayerId = playerId;
      item.RankCategoryId = rankCategoryId;
    }

    public static void GetKey(this PlayerRank item, out int playerId, out int rankCategoryId) {
      playerId = item.PlayerId;
      rankCategoryId = item.RankCategoryId;
    }

    public static Task<PlayerRank[]> FindAllAsync(IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerRankFieldIndex> orderByFieldIndexes, int topLimitCount) {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Every parameter after orm is optional: no field list, no condition, no ordering and a
    /// topLimitCount of -1, with distinct passed as false.
    /// </summary>
    public static PlayerRank[] FindAll(IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PlayerRankFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static async Task<PlayerRank[]> FindAllAsync(IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerRankFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      // The IOrm reads records shaped by PlayerRankMetadata.Invariant, with sqlCondition passed
      // unchanged. Each record is then wrapped through PlayerRank.Create, whose constructor
      // validates it against the same metadata.
      return Utilities.ConvertAll(await orm.ReadAllAsync(PlayerRankMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PlayerRank.Create);
    }

    public static PlayerRank[] FindAll(IOrm orm, IEnumerable<PlayerRankFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PlayerRankFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      return Utilities.ConvertAll(orm.ReadAll(PlayerRankMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), PlayerRank.Create);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<PlayerRank> items) {
      return InsertAllAsync(orm, items, null);
    }

    public static int InsertAll(IOrm orm, IList<PlayerRank> items) {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      // Items are turned into their RecordData one by one through GetRecordData before the batch
      // call. The int returned is whatever the IOrm reports.
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int InsertAll(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<PlayerRank> items) {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<PlayerRank> items) {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PlayerRank> items) {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<PlayerRank> items) {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<PlayerRank> items, IEnumerable<PlayerRankFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// DeleteAll takes no field list; only the records are passed.
    /// </summary>
    public static Task<int> DeleteAllAsync(IOrm orm, IList<PlayerRank> items) {
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    public static int DeleteAll(IOrm orm, IList<PlayerRank> items) {
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Used with the ConvertAll helpers to turn PlayerRankFieldIndex values into the ints the IOrm
    /// methods take.
    /// </summary>
    private static int CastFieldIndexToInt(PlayerRankFieldIndex index) {
      return (int)index;
    }

    private static RecordData GetRecordData(PlayerRank item) {
      return item.RecordData;
    }
  }
}
