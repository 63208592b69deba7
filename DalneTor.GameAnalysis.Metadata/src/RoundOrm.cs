/*
 * Adds data-access operations for Round records on top of an IOrm, each in a synchronous and a
 * Task-returning form. The short overloads only fill in defaults (null field list, no original
 * item, licence number 0) and forward to the fullest overload. That overload converts any
 * RoundFieldIndex list to ints with CastFieldIndexToInt and hands item.RecordData to the matching
 * IOrm call. Single-item writes first stamp UpdateDateTimeUtc and, for a positive licence number,
 * UpdateLicenceNumber, while the bulk methods pass records through unchanged. SetKey and GetKey
 * read and write the four key values that Find and the static Delete rely on.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class RoundOrm
    {
        /// <summary>
        /// Forwards with fieldIndexes set to null; what a null list selects is up to IOrm.Select.
        /// </summary>
        public static bool Find(this Round item, IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustBeFound) { return Find(item, orm, seasonId, seriesId, poolId, roundId, mustBeFound, fieldIndexes: null); }
        public static Task<bool> FindAsync(this Round item, IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustBeFound) { return FindAsync(item, orm, seasonId, seriesId, poolId, roundId, mustBeFound, fieldIndexes: null); }
        /// <summary>
        /// Saves the current key, writes the requested one and selects; on a false result the saved
        /// key is put back, so a miss leaves the item's key as it was. Example: an item keyed
        /// (1,2,1,5) that is asked for a missing (1,2,1,9) returns false with its key back at
        /// (1,2,1,5). The restore runs only on a false return, so an exception from Select leaves
        /// the new key set.
        /// </summary>
        public static bool Find(this Round item, IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustBeFound, IEnumerable<RoundFieldIndex> fieldIndexes) { int savedSeasonId; int savedSeriesId; int savedPoolId; int savedRoundId; GetKey(item, out savedSeasonId, out savedSeriesId, out savedPoolId, out savedRoundId); SetKey(item, seasonId, seriesId, poolId, roundId); if (Select(item, orm, mustBeFound, fieldIndexes)) return true; SetKey(item, savedSeasonId, savedSeriesId, savedPoolId, savedRoundId); return false; }
        /// <summary>
        /// Follows the same steps as Find, restoring the key after the awaited select completes
        /// with false.
        /// </summary>
        public static async Task<bool> FindAsync(this Round item, IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustBeFound, IEnumerable<RoundFieldIndex> fieldIndexes) { int savedSeasonId; int savedSeriesId; int savedPoolId; int savedRoundId; GetKey(item, out savedSeasonId, out savedSeriesId, out savedPoolId, out savedRoundId); SetKey(item, seasonId, seriesId, poolId, roundId); if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true; SetKey(item, savedSeasonId, savedSeriesId, savedPoolId, savedRoundId); return false; }
        public static bool Select(this Round item, IOrm orm, bool mustBeFound) { return Select(item, orm, mustBeFound, fieldIndexes: null); }
        public static Task<bool> SelectAsync(this Round item, IOrm orm, bool mustBeFound) { return SelectAsync(item, orm, mustBeFound, fieldIndexes: null); }
        /// <summary>
        /// The string "Round" is passed to IOrm.Select along with the record data and the converted
        /// field positions.
        /// </summary>
        public static bool Select(this Round item, IOrm orm, bool mustBeFound, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.Select(item.RecordData, mustBeFound, "Round", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<bool> SelectAsync(this Round item, IOrm orm, bool mustBeFound, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.SelectAsync(item.RecordData, mustBeFound, "Round", fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static void AddNew(this Round item, IOrm orm) { AddNew(item, orm, fieldIndexes: null, licenceNumber: 0); }
        public static Task AddNewAsync(this Round item, IOrm orm) { return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: 0); }
        public static void AddNew(this Round item, IOrm orm, int licenceNumber) { AddNew(item, orm, fieldIndexes: null, licenceNumber: licenceNumber); }
        public static Task AddNewAsync(this Round item, IOrm orm, int licenceNumber) { return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber); }
        public static void AddNew(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { AddNew(item, orm, fieldIndexes: fieldIndexes, licenceNumber: 0); }
        public static Task AddNewAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { return AddNewAsync(item, orm, fieldIndexes: fieldIndexes, licenceNumber: 0); }
        /// <summary>
        /// A licence number of 0 or below keeps the item's current UpdateLicenceNumber, and
        /// UpdateDateTimeUtc is always set to the current UTC time. Both are written to the item
        /// before the insert, so they stay set even if Insert fails.
        /// </summary>
        public static void AddNew(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, int licenceNumber) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        /// <summary>
        /// The stamps are applied before the await, so they land on the item as soon as the call
        /// starts.
        /// </summary>
        public static async Task AddNewAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, int licenceNumber) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        /// <summary>
        /// Without an original item no stamp is applied, so the update time and licence are stored
        /// as they already are in the item.
        /// </summary>
        public static bool Update(this Round item, IOrm orm) { return Update(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0); }
        public static Task<bool> UpdateAsync(this Round item, IOrm orm) { return UpdateAsync(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0); }
        public static bool Update(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { return Update(item, orm, fieldIndexes: fieldIndexes, originalItem: null, licenceNumber: 0); }
        public static Task<bool> UpdateAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { return UpdateAsync(item, orm, fieldIndexes: fieldIndexes, originalItem: null, licenceNumber: 0); }
        public static bool Update(this Round item, IOrm orm, Round originalItem, int licenceNumber) { return Update(item, orm, fieldIndexes: null, originalItem: originalItem, licenceNumber: licenceNumber); }
        public static Task<bool> UpdateAsync(this Round item, IOrm orm, Round originalItem, int licenceNumber) { return UpdateAsync(item, orm, fieldIndexes: null, originalItem: originalItem, licenceNumber: licenceNumber); }
        /// <summary>
        /// Stamps only when originalItem is given and differs from item over the compared fields
        /// (the fieldIndexes subset, converted to ints); the update is sent either way. Example: if
        /// originalItem equals item except for fldName, Compare returns non-zero and
        /// UpdateDateTimeUtc is refreshed. With identical data the row is still updated but keeps
        /// its old stamp.
        /// </summary>
        public static bool Update(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, Round originalItem, int licenceNumber) { if (originalItem != null && new RecordDataComparer(RoundMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; } return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        /// <summary>
        /// Not async: the comparison and stamping run synchronously on the calling thread, and the
        /// IOrm task is returned directly.
        /// </summary>
        public static Task<bool> UpdateAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, Round originalItem, int licenceNumber) { if (originalItem != null && new RecordDataComparer(RoundMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; } return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static bool InsertOrUpdate(this Round item, IOrm orm) { return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: 0); }
        public static Task<bool> InsertOrUpdateAsync(this Round item, IOrm orm) { return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: 0); }
        public static bool InsertOrUpdate(this Round item, IOrm orm, int licenceNumber) { return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: licenceNumber); }
        public static Task<bool> InsertOrUpdateAsync(this Round item, IOrm orm, int licenceNumber) { return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber); }
        public static bool InsertOrUpdate(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { return InsertOrUpdate(item, orm, fieldIndexes: fieldIndexes, licenceNumber: 0); }
        public static Task<bool> InsertOrUpdateAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes) { return InsertOrUpdateAsync(item, orm, fieldIndexes: fieldIndexes, licenceNumber: 0); }
        /// <summary>
        /// Stamps unconditionally, as AddNew does, without comparing against an earlier copy.
        /// </summary>
        public static bool InsertOrUpdate(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, int licenceNumber) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<bool> InsertOrUpdateAsync(this Round item, IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, int licenceNumber) { if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; item.UpdateDateTimeUtc = DateTime.UtcNow; return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        /// <summary>
        /// Passes the whole record data; the mustSucceed flag and the returned bool come straight
        /// from IOrm.Delete.
        /// </summary>
        public static bool Delete(this Round item, IOrm orm, bool mustSucceed) { return orm.Delete(item.RecordData, mustSucceed); }
        public static Task<bool> DeleteAsync(this Round item, IOrm orm, bool mustSucceed) { return orm.DeleteAsync(item.RecordData, mustSucceed); }
        /// <summary>
        /// Builds a throwaway Round with only the four key values set, so callers can delete by key
        /// without loading the row first.
        /// </summary>
        public static bool Delete(IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustSucceed) { var item = new Round(); SetKey(item, seasonId, seriesId, poolId, roundId); return Delete(item, orm, mustSucceed); }
        public static Task<bool> DeleteAsync(IOrm orm, int seasonId, int seriesId, int poolId, int roundId, bool mustSucceed) { var item = new Round(); SetKey(item, seasonId, seriesId, poolId, roundId); return DeleteAsync(item, orm, mustSucceed); }
        /// <summary>
        /// Takes the arguments in the order season, series, pool, round, the same order in which
        /// GetKey returns them and Find takes them.
        /// </summary>
        public static void SetKey(this Round item, int seasonId, int seriesId, int poolId, int roundId) { item.SeasonId = seasonId; item.SeriesId = seriesId; item.PoolId = poolId; item.RoundId = roundId; }
        public static void GetKey(this Round item, out int seasonId, out int seriesId, out int poolId, out int roundId) { seasonId = item.SeasonId; seriesId = item.SeriesId; poolId = item.PoolId; roundId = item.RoundId; }
        /// <summary>
        /// Only this overload has optional parameters: every filter defaults to null, topLimitCount
        /// to -1 and distinct to false.
        /// </summary>
        public static Round[] FindAll(IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<RoundFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) { return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false); }
        public static Task<Round[]> FindAllAsync(IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoundFieldIndex> orderByFieldIndexes, int topLimitCount) { return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false); }
        /// <summary>
        /// Both field lists are converted to int positions and sqlCondition is passed as given.
        /// Round.Create wraps each record that IOrm.ReadAll returns into the result array.
        /// </summary>
        public static Round[] FindAll(IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoundFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) { return orm.ReadAll(RoundMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Round.Create); }
        public static async Task<Round[]> FindAllAsync(IOrm orm, IEnumerable<RoundFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RoundFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) { return (await orm.ReadAllAsync(RoundMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(Round.Create); }
        public static int InsertAll(IOrm orm, IList<Round> items) { return InsertAll(orm, items, fieldIndexes: null); }
        public static Task<int> InsertAllAsync(IOrm orm, IList<Round> items) { return InsertAllAsync(orm, items, fieldIndexes: null); }
        /// <summary>
        /// Unlike AddNew, bulk inserts set neither UpdateDateTimeUtc nor UpdateLicenceNumber; each
        /// Round contributes only its RecordData, collected through GetRecordData.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> InsertAllAsync(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static int UpdateAll(IOrm orm, IList<Round> items) { return UpdateAll(orm, items, fieldIndexes: null); }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Round> items) { return UpdateAllAsync(orm, items, fieldIndexes: null); }
        /// <summary>
        /// As with InsertAll, no stamps are applied, and the returned count comes from
        /// IOrm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static int InsertOrUpdateAll(IOrm orm, IList<Round> items) { return InsertOrUpdateAll(orm, items, fieldIndexes: null); }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Round> items) { return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null); }
        /// <summary>
        /// Also unstamped, unlike the single-item InsertOrUpdate.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Round> items, IEnumerable<RoundFieldIndex> fieldIndexes) { return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt)); }
        /// <summary>
        /// Deletes by each item's record data; the returned count comes from IOrm.DeleteAll.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Round> items) { return orm.DeleteAll(items.ConvertAll(GetRecordData)); }
        public static Task<int> DeleteAllAsync(IOrm orm, IList<Round> items) { return orm.DeleteAllAsync(items.ConvertAll(GetRecordData)); }
        /// <summary>
        /// Method group used with NullableConvertAll to turn enum field positions into the ints
        /// that IOrm expects.
        /// </summary>
        private static int CastFieldIndexToInt(RoundFieldIndex index) { return (int)index; }
        /// <summary>
        /// Method group used with ConvertAll, so the bulk methods hand IOrm the underlying records
        /// rather than the Round wrappers.
        /// </summary>
        private static RecordData GetRecordData(Round item) { return item.RecordData; }
    }
}
