/*
 * Gives IStatsHistSpecific records their persistence operations by forwarding each call to an IOrm
 * together with the record's RecordData. Operations come in sync and async pairs, and each
 * overload without a field list passes null to the overload that takes one. Typed
 * StatsHistSpecificFieldIndex values are turned into ints through CastFieldIndexToInt before they
 * reach the ORM. Find combines GetKey, SetKey and Select to look up a row by its five ids and puts
 * the item's previous key back when no row is returned. The static *All methods do the same
 * forwarding for whole lists by projecting each item to its RecordData.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;

    [SuppressMessage("Naming", "CA1724:Type names should not match namespaces", Justification = "Class name required by naming convention, not called in a way that the conflict would be a problem")]
    public static class StatsHistSpecificOrm
    {
        // find methods
        public static bool Find(this IStatsHistSpecific item, IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound)
        {
            return item.Find(orm, seasonId, seriesId, matchId, clubId, playerId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this IStatsHistSpecific item, IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound)
        {
            return item.FindAsync(orm, seasonId, seriesId, matchId, clubId, playerId, mustBeFound, null);
        }

        /// <summary>
        /// The five ids are written into item before the select because Select reads its lookup key
        /// from the item itself. The snapshot taken first is what lets a miss put the old key back.
        /// For example, an item holding (1,2,3,4,5) that searches (1,2,9,4,5) and misses ends with
        /// (1,2,3,4,5) again. If Select throws, the restore is skipped and item keeps the requested
        /// key.
        /// </summary>
        public static bool Find(this IStatsHistSpecific item, IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // save the key fields
            item.GetKey(out var savedSeasonId, out var savedSeriesId, out var savedMatchId, out var savedClubId, out var savedPlayerId);

            // populate the key fields with the key data
            item.SetKey(seasonId, seriesId, matchId, clubId, playerId);

            // select the record from the database based on the key fields
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                // record was found, meaning that 'item' has been populated with all the record's data
                // (noting that the key fields are already populated with the key data)
                return true;
            }
            else
            {
                // record not found
                // restore the key fields, leaving the invariant and specific fields unpopulated
                item.SetKey(savedSeasonId, savedSeriesId, savedMatchId, savedClubId, savedPlayerId);
                return false;
            }
        }

        /// <summary>
        /// Follows the same save, set, select and restore order as Find. On a miss, the restore
        /// runs after the awaited select completes.
        /// </summary>
        public static async Task<bool> FindAsync(this IStatsHistSpecific item, IOrm orm, int seasonId, int seriesId, int matchId, int clubId, int playerId, bool mustBeFound, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // save the key fields
            item.GetKey(out var savedSeasonId, out var savedSeriesId, out var savedMatchId, out var savedClubId, out var savedPlayerId);

            // populate the key fields with the key data
            item.SetKey(seasonId, seriesId, matchId, clubId, playerId);

            // select the record from the database based on the key fields
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                // record was found, meaning that 'item' has been populated with all the record's data
                // (noting that the key fields are already populated with the key data)
                return true;
            }
            else
            {
                // record not found
                // restore the key fields, leaving the invariant and specific fields unpopulated
                item.SetKey(savedSeasonId, savedSeriesId, savedMatchId, savedClubId, savedPlayerId);
                return false;
            }
        }

        // select methods
        public static bool Select(this IStatsHistSpecific item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this IStatsHistSpecific item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        public static bool Select(this IStatsHistSpecific item, IOrm orm, bool mustBeFound, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // Sends the record data, the string "StatsHistSpecific" and the field list converted
            // to ints. The bool returned by the ORM is passed back unchanged, and Find uses it to
            // decide whether to restore the key.
            return orm.Select(item.RecordData, mustBeFound, "StatsHistSpecific", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this IStatsHistSpecific item, IOrm orm, bool mustBeFound, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "StatsHistSpecific", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // insert methods
        public static void AddNew(this IStatsHistSpecific item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this IStatsHistSpecific item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        public static void AddNew(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // Unlike the other async forwarders, this one awaits the ORM task instead of returning
            // it. An exception thrown synchronously by InsertAsync or by the conversion therefore
            // surfaces through the returned task rather than at the call.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // update methods
        public static bool Update(this IStatsHistSpecific item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this IStatsHistSpecific item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // Returns the ORM's bool as is; this layer adds no check of its own.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // insert or update methods
        public static bool InsertOrUpdate(this IStatsHistSpecific item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this IStatsHistSpecific item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this IStatsHistSpecific item, IOrm orm, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // delete methods
        public static bool Delete(this IStatsHistSpecific item, IOrm orm, bool mustSucceed)
        {
            // Delete takes no field list. mustSucceed goes straight to the ORM along with the
            // record data.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this IStatsHistSpecific item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        // key field methods
        public static void SetKey(this IStatsHistSpecific item, int seasonId, int seriesId, int matchId, int clubId, int playerId)
        {
            // SetKey and GetKey must keep the same order of ids (season, series, match, club,
            // player), because Find pairs them to snapshot and restore a key. Swapping two
            // parameters in only one of them would silently restore the wrong ids.
            item.SeasonId = seasonId;
            item.SeriesId = seriesId;
            item.MatchId = matchId;
            item.ClubId = clubId;
            item.PlayerId = playerId;
        }

        public static void GetKey(this IStatsHistSpecific item, out int seasonId, out int seriesId, out int matchId, out int clubId, out int playerId)
        {
            seasonId = item.SeasonId;
            seriesId = item.SeriesId;
            matchId = item.MatchId;
            clubId = item.ClubId;
            playerId = item.PlayerId;
        }

        // ORM-level methods follow
        // bulk insert methods
        public static int InsertAll(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // ConvertAll projects each item to its RecordData in list order before a single
            // InsertAll call, and the ORM's int result is returned unchanged. There is no check
            // for an empty list here.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // bulk update methods
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static int UpdateAll(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return UpdateAll(orm, items, null);
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static Task<int> UpdateAllAsync(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            // Uses the same projection as InsertAll. Each item's own RecordData, not a copy made
            // here, is what the ORM receives.
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // bulk insert or update methods
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static int InsertOrUpdateAll(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<IStatsHistSpecific> items, IEnumerable<StatsHistSpecificFieldIndex>? fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // bulk delete methods
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static int DeleteAll(IOrm orm, IList<IStatsHistSpecific> items)
        {
            // Like the single-record Delete, the bulk delete sends only the projected record data
            // and no field list.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Not externally visible")]
        public static Task<int> DeleteAllAsync(IOrm orm, IList<IStatsHistSpecific> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        // helper methods follow
        private static int CastFieldIndexToInt(StatsHistSpecificFieldIndex index)
        {
            // Method-group target for NullableConvertAll that turns each typed field index into
            // the integer the ORM methods take.
            return (int)index;
        }

        private static RecordData GetRecordData(IStatsHistSpecific item)
        {
            // Method-group target for ConvertAll in the bulk methods, which hand the ORM
            // RecordData objects rather than the items that wrap them.
            return item.RecordData;
        }
    }
}
