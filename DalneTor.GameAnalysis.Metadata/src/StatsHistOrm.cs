/*
 * Extension and static methods that persist StatsHist items through an IOrm by handing it each
 * item's RecordData. Single-row selects also name the table "StatsHist", while multi-row reads
 * pass StatsHistMetadata.Invariant. Optional lists of StatsHistFieldIndex values are turned into
 * int sequences with CastFieldIndexToInt, and overloads without such a list call their longer twin
 * with null. Find writes the five-part key (season, series, match, club, player) onto the item,
 * selects, and puts the old key back when nothing is returned. Each operation comes as a
 * synchronous method and a Task-returning one taking the same arguments.
 */
using System; // For: Object

namespace DalneTor.GameAnalysis.Metadata
{
  // StatsHist Object-Relational-Mapping

  public static class StatsHistOrm
  {
    #region Find

    /// <summary>
    /// Forwards with a null field list; what null selects is left to the orm.
    /// </summary>
    public static bool Find(this StatsHist item, DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound)
      => Find(item, orm, seasonId, seriesId, matchId, clubId, playerId, mustBeFound, null);
    public static System.Threading.Tasks.Task<bool> FindAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound)
      => FindAsync(item, orm, seasonId, seriesId, matchId, clubId, playerId, mustBeFound, null);

    /// <summary>
    /// On success the item keeps the requested key plus whatever Select loaded. On a false result
    /// only the five key fields are restored. If Select throws, the restore step is not reached and
    /// the item keeps the requested key.
    /// </summary>
    public static bool Find(this StatsHist item, DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
    {
      // Save the item's existing key. If the Select fails, we'll put it back the way it was 

      GetKey(item, out int savedSeasonId, out int savedSeriesId, out int savedMatchId, out int savedClubId, out int savedPlayerId);

      // Select passes nothing but item.RecordData to the orm, so the requested key must be on the
      // item before the call.
      SetKey(item, seasonId, seriesId, matchId, clubId, playerId);

      if (Select(item, orm, mustBeFound, fieldIndexes))
        return true;

      // Put the original item's key back the way it was
      SetKey(item, savedSeasonId, savedSeriesId, savedMatchId, savedClubId, savedPlayerId);
      // False is returned only after the key restore, so callers see the item with its prior key.
      return false;
    }
    public static async System.Threading.Tasks.Task<bool> FindAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
    {
      // Save the item's existing key. If the Select fails, we'll put it back the way it was 

      GetKey(item, out int savedSeasonId, out int savedSeriesId, out int savedMatchId, out int savedClubId, out int savedPlayerId);

      SetKey(item, seasonId, seriesId, matchId, clubId, playerId);

      // The key is changed before the await, so any code touching this item while the select is
      // pending sees the requested key.
      if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
        return true;

      // Put the original item's key back the way it was
      SetKey(item, savedSeasonId, savedSeriesId, savedMatchId, savedClubId, savedPlayerId);
      return false;
    }

    #endregion
    #region Select

    public static bool Select(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
      => Select(item, orm, mustBeFound, null);
    public static System.Threading.Tasks.Task<bool> SelectAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
      => SelectAsync(item, orm, mustBeFound, null);

    /// <summary>
    /// The enum indexes are cast to int by CastFieldIndexToInt and sent with the table name
    /// "StatsHist". The orm's bool result is returned unchanged.
    /// </summary>
    public static bool Select(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.Select(item.RecordData, mustBeFound, "StatsHist", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<bool> SelectAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.SelectAsync(item.RecordData, mustBeFound, "StatsHist", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    #endregion
    #region AddNew

    public static void AddNew(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => AddNew(item, orm, null);

    public static System.Threading.Tasks.Task AddNewAsync(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => AddNewAsync(item, orm, null);

    /// <summary>
    /// Insert gets only the record and the converted field list; no table name is passed here,
    /// unlike Select.
    /// </summary>
    public static void AddNew(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    public static async System.Threading.Tasks.Task AddNewAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    #endregion

    #region Update/InsertOrUpdate/Delete
    // Update, InsertOrUpdate, and Delete all require that the item's key has been set

    public static bool Update(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => Update(item, orm, null);
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => UpdateAsync(item, orm, null);

    /// <summary>
    /// Whatever key the item's record already holds picks the row; the orm's bool result is
    /// returned unchanged.
    /// </summary>
    public static bool Update(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    public static bool InsertOrUpdate(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => InsertOrUpdate(item, orm, null);
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this StatsHist item, DalneTor.Metadata.IOrm orm)
      => InsertOrUpdateAsync(item, orm, null);

    public static bool InsertOrUpdate(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    /// <summary>
    /// The key already in the item's record picks the row; mustSucceed is passed straight to the
    /// orm.
    /// </summary>
    public static bool Delete(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
      => orm.Delete(item.RecordData, mustSucceed);
    public static System.Threading.Tasks.Task<bool> DeleteAsync(this StatsHist item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
      => orm.DeleteAsync(item.RecordData, mustSucceed);

    /// <summary>
    /// Builds a throwaway StatsHist and sets only its key, so the row can be deleted without
    /// reading it first.
    /// </summary>
    public static bool Delete(DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustSucceed)
    {
      StatsHist statsHist = new StatsHist();
      SetKey(statsHist, seasonId, seriesId, matchId, clubId, playerId);
      return Delete(statsHist, orm, mustSucceed);
    }
    /// <summary>
    /// The throwaway item is built before the orm is called, and the orm's task is returned without
    /// awaiting it.
    /// </summary>
    public static System.Threading.Tasks.Task<bool> DeleteAsync(DalneTor.Metadata.IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustSucceed)
    {
      StatsHist statsHist = new StatsHist();
      SetKey(statsHist, seasonId, seriesId, matchId, clubId, playerId);
      return DeleteAsync(statsHist, orm, mustSucceed);
    }

    #endregion

    #region Keys
    // SetKey and GetKey are required for Find

    public static void SetKey(this StatsHist item, int seasonId, int seriesId, int matchId, int clubId, int playerId)
    {
      // The parameter order here is the same as in GetKey, Find and the static Delete, so saved
      // keys can be passed back positionally.
      item.SeasonId = seasonId;
      item.SeriesId = seriesId;
      item.MatchId = matchId;
      item.ClubId = clubId;
      item.PlayerId = playerId;
    }

    public static void GetKey(this StatsHist item, out int seasonId, out int seriesId, out int matchId, out int clubId, out int playerId)
    {
      // Find uses this to save the key before overwriting it; the out values are just the item's
      // current key properties.
      seasonId = item.SeasonId;
      seriesId = item.SeriesId;
      matchId = item.MatchId;
      clubId = item.ClubId;
      playerId = item.PlayerId;
    }
    #endregion

    #region FindAll
    // FindAll returns a possibly filtered and possibly sorted array of items
    // The array is never null, and the array's length is never negative - it can be zero

    public static StatsHist[] FindAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> orderByFieldIndexes, int topLimitCount)
      => FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    public static System.Threading.Tasks.Task<StatsHist[]> FindAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> orderByFieldIndexes, int topLimitCount)
      => FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

    /// <summary>
    /// Field lists, sqlCondition, topLimitCount and distinct go to ReadAll as given. Each returned
    /// record is wrapped by StatsHist.Create through ConvertAll.
    /// </summary>
    public static StatsHist[] FindAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      return Utilities.ConvertAll(
        orm.ReadAll(StatsHistMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
        StatsHist.Create);
    }
    public static async System.Threading.Tasks.Task<StatsHist[]> FindAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Same as FindAll, but the wrapping into StatsHist objects happens only after the read
      // completes.
      return Utilities.ConvertAll(
        await orm.ReadAllAsync(StatsHistMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
        StatsHist.Create);
    }
    #endregion

    #region Bulk operations

    // GENERIC BULK OPERATIONS 
    // Post-condition: The return value is the number of records inserted
    public static int InsertAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => InsertAll(orm, items, null);
    public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => InsertAllAsync(orm, items, null);

    /// <summary>
    /// GetRecordData maps each item to its RecordData, so the orm sees records, not StatsHist
    /// objects. The count it returns is passed back as is.
    /// </summary>
    public static int InsertAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    // Post-condition: The return value is the number of records updated
    public static int UpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => UpdateAll(orm, items, null);
    public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => UpdateAllAsync(orm, items, null);

    /// <summary>
    /// Each record is matched by the key it already holds, as with single-item Update.
    /// </summary>
    public static int UpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    // Post-condition: The return value is the number of records InsertOrUpdated
    public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => InsertOrUpdateAll(orm, items, null);
    public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => InsertOrUpdateAllAsync(orm, items, null);

    /// <summary>
    /// Same conversion as InsertAll; the orm decides per record whether to insert or update.
    /// </summary>
    public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items, System.Collections.Generic.IEnumerable<StatsHistFieldIndex> fieldIndexes)
      => orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));

    // Post-condition: The return value is the number of records deleted
    public static int DeleteAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    /// <summary>
    /// No field list applies to deletes, so only the records go to the orm.
    /// </summary>
    public static System.Threading.Tasks.Task<int> DeleteAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<StatsHist> items)
      => orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    #endregion

    #region private members

    /// <summary>
    /// Used as the converter in every NullableConvertAll call above to turn StatsHistFieldIndex
    /// values into the ints the orm takes.
    /// </summary>
    private static int CastFieldIndexToInt(StatsHistFieldIndex index) => (int)index;
    /// <summary>
    /// Used as the converter in the bulk operations to reduce each StatsHist to its RecordData.
    /// </summary>
    private static DalneTor.Metadata.RecordData GetRecordData(StatsHist item) => item.RecordData;
    #endregion
  }
}
