/*
 * Extension and static helpers that read and write SeasonSeries records through an IOrm, where a
 * record is keyed by a season id and a series id. Each operation hands the item's RecordData to
 * the matching IOrm call, together with any SeasonSeriesFieldIndex lists converted to ints by
 * NullableConvertAll and CastFieldIndexToInt. Shorter overloads forward to a full overload,
 * passing a null field list and a licence number of 0. Single-item writes first stamp
 * UpdateDateTimeUtc and, when a licence number is given, UpdateLicenceNumber. Update stamps only
 * when an original copy is supplied and differs. Every synchronous method has an async twin with
 * the same steps.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Stateless, so callers can use it from any thread. All state lives in the SeasonSeries
    /// instance and in the IOrm passed in.
    /// </summary>
    public static class SeasonSeriesOrm
    {
        /// <summary>
        /// Forwards with a null field list, so the full overload below sees no field restriction.
        /// </summary>
        public static bool Find(this SeasonSeries item, IOrm orm, int seasonId, int seriesId, bool mustBeFound)
        {
            return Find(item, orm, seasonId, seriesId, mustBeFound, null);
        }
        public static Task<bool> FindAsync(this SeasonSeries item, IOrm orm, int seasonId, int seriesId, bool mustBeFound)
        {
            return FindAsync(item, orm, seasonId, seriesId, mustBeFound, null);
        }
        /// <summary>
        /// Points the item at the requested key and selects it. The item is changed in place, so on
        /// success the loaded data lives in the same object the caller passed.
        /// </summary>
        public static bool Find(this SeasonSeries item, IOrm orm, int seasonId, int seriesId, bool mustBeFound, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            // The current key is saved first so that a miss does not leave the item pointing at a
            // key that was never found.
            int savedSeasonId, savedSeriesId;
            item.GetKey(out savedSeasonId, out savedSeriesId);

            item.SetKey(seasonId, seriesId);
            // Select uses the key now stored in RecordData to choose the record. mustBeFound is
            // passed through unchanged; how a miss is reported when it is true is up to the IOrm.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Only the two key fields are put back. Anything else Select may have written into
            // RecordData is not reset here.
            item.SetKey(savedSeasonId, savedSeriesId);
            return false;
        }
        /// <summary>
        /// Does the same steps as Find, but awaits SelectAsync. The item carries the new key for
        /// the whole await, so other code sharing the instance must not read or change it until the
        /// task completes.
        /// </summary>
        public static async Task<bool> FindAsync(this SeasonSeries item, IOrm orm, int seasonId, int seriesId, bool mustBeFound, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            int savedSeasonId, savedSeriesId;
            item.GetKey(out savedSeasonId, out savedSeriesId);

            item.SetKey(seasonId, seriesId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedSeasonId, savedSeriesId);
            return false;
        }
        public static bool Select(this SeasonSeries item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }
        public static Task<bool> SelectAsync(this SeasonSeries item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }
        /// <summary>
        /// RecordData both supplies the key and receives the selected values. The type name is
        /// passed to the IOrm as text.
        /// </summary>
        public static bool Select(this SeasonSeries item, IOrm orm, bool mustBeFound, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, nameof(SeasonSeries), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<bool> SelectAsync(this SeasonSeries item, IOrm orm, bool mustBeFound, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, nameof(SeasonSeries), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Forwards with no field list and a licence number of 0, so UpdateLicenceNumber keeps
        /// whatever value the item already holds.
        /// </summary>
        public static void AddNew(this SeasonSeries item, IOrm orm)
        {
            item.AddNew(orm, null, 0);
        }
        public static Task AddNewAsync(this SeasonSeries item, IOrm orm)
        {
            return item.AddNewAsync(orm, null, 0);
        }
        public static void AddNew(this SeasonSeries item, IOrm orm, int licenceNumber)
        {
            item.AddNew(orm, null, licenceNumber);
        }
        public static Task AddNewAsync(this SeasonSeries item, IOrm orm, int licenceNumber)
        {
            return item.AddNewAsync(orm, null, licenceNumber);
        }
        public static void AddNew(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            item.AddNew(orm, fieldIndexes, 0);
        }
        public static Task AddNewAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return item.AddNewAsync(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Only a positive licenceNumber overwrites UpdateLicenceNumber. For example, 0 from the
        /// shorter overloads, or -5, leaves the current value alone. UpdateDateTimeUtc is always
        /// replaced with the current UTC time.
        /// </summary>
        public static void AddNew(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;
            // The stamps are written into the item before Insert runs, so they are part of the
            // RecordData handed over. They also stay on the item even if the insert fails.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Sets the stamps synchronously before the first await, then awaits InsertAsync.
        /// </summary>
        public static async Task AddNewAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// With originalItem null, the full overload skips all stamping and only performs the
        /// update.
        /// </summary>
        public static bool Update(this SeasonSeries item, IOrm orm)
        {
            return item.Update(orm, null, null, 0);
        }
        public static Task<bool> UpdateAsync(this SeasonSeries item, IOrm orm)
        {
            return item.UpdateAsync(orm, null, null, 0);
        }
        public static bool Update(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return item.Update(orm, fieldIndexes, null, 0);
        }
        public static Task<bool> UpdateAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return item.UpdateAsync(orm, fieldIndexes, null, 0);
        }
        /// <summary>
        /// Passing the copy loaded before editing lets the update stamp the timestamp and licence
        /// only when something actually changed.
        /// </summary>
        public static bool Update(this SeasonSeries item, IOrm orm, SeasonSeries originalItem, int licenceNumber)
        {
            return item.Update(orm, null, originalItem, licenceNumber);
        }
        public static Task<bool> UpdateAsync(this SeasonSeries item, IOrm orm, SeasonSeries originalItem, int licenceNumber)
        {
            return item.UpdateAsync(orm, null, originalItem, licenceNumber);
        }
        /// <summary>
        /// The RecordDataComparer is built from the same converted field list that the update uses.
        /// A non-zero Compare result means the item differs from originalItem, and only then are
        /// the stamps applied. If originalItem is null, or the compare returns 0, the record is
        /// written with its existing timestamp and licence values.
        /// </summary>
        public static bool Update(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, SeasonSeries originalItem, int licenceNumber)
        {
            if (originalItem != null && new RecordDataComparer(SeasonSeriesMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // The field list is converted a second time here because the comparer above received
            // its own converted copy.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Not an async method: the comparison and stamping run synchronously, then the IOrm task
        /// is returned without awaiting it.
        /// </summary>
        public static Task<bool> UpdateAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, SeasonSeries originalItem, int licenceNumber)
        {
            if (originalItem != null && new RecordDataComparer(SeasonSeriesMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static bool InsertOrUpdate(this SeasonSeries item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null, 0);
        }
        public static Task<bool> InsertOrUpdateAsync(this SeasonSeries item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null, 0);
        }
        public static bool InsertOrUpdate(this SeasonSeries item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdate(orm, null, licenceNumber);
        }
        public static Task<bool> InsertOrUpdateAsync(this SeasonSeries item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdateAsync(orm, null, licenceNumber);
        }
        public static bool InsertOrUpdate(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdate(orm, fieldIndexes, 0);
        }
        public static Task<bool> InsertOrUpdateAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdateAsync(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Unlike Update, this always stamps UpdateDateTimeUtc, whether the IOrm ends up inserting
        /// or updating.
        /// </summary>
        public static bool InsertOrUpdate(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Stamps synchronously, then returns the IOrm task directly.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this SeasonSeries item, IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Deletes by the data in the item's RecordData. mustSucceed is passed to the IOrm
        /// unchanged.
        /// </summary>
        public static bool Delete(this SeasonSeries item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        public static Task<bool> DeleteAsync(this SeasonSeries item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Builds a fresh SeasonSeries with only the key set. This lets a caller delete by id
        /// without loading the record first.
        /// </summary>
        public static bool Delete(IOrm orm, int seasonId, int seriesId, bool mustSucceed)
        {
            var item = new SeasonSeries();
            item.SetKey(seasonId, seriesId);
            return item.Delete(orm, mustSucceed);
        }
        /// <summary>
        /// The temporary item lives only for this call; the returned task comes straight from
        /// DeleteAsync.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int seasonId, int seriesId, bool mustSucceed)
        {
            var item = new SeasonSeries();
            item.SetKey(seasonId, seriesId);
            return item.DeleteAsync(orm, mustSucceed);
        }
        /// <summary>
        /// Writes the two key parts. Find and Delete rely on this to aim an item at a record.
        /// </summary>
        public static void SetKey(this SeasonSeries item, int seasonId, int seriesId)
        {
            item.SeasonId = seasonId;
            item.SeriesId = seriesId;
        }
        /// <summary>
        /// Reads the key through out parameters, so Find can save it and restore it after a miss.
        /// </summary>
        public static void GetKey(this SeasonSeries item, out int seasonId, out int seriesId)
        {
            seasonId = item.SeasonId;
            seriesId = item.SeriesId;
        }
        /// <summary>
        /// Defaults to all fields, no condition, no ordering, a top limit of -1 and distinct false.
        /// Each value is passed to the IOrm as it stands.
        /// </summary>
        public static SeasonSeries[] FindAll(IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SeasonSeriesFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// The async overload has no default values, so callers must supply every argument.
        /// </summary>
        public static Task<SeasonSeries[]> FindAllAsync(IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonSeriesFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// Both field lists are converted separately. ReadAll uses the metadata's Invariant, and
        /// each record it returns becomes a new SeasonSeries through SeasonSeries.Create.
        /// </summary>
        public static SeasonSeries[] FindAll(IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonSeriesFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(SeasonSeriesMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SeasonSeries.Create);
        }
        /// <summary>
        /// Awaits the read first, then converts the records synchronously into the array.
        /// </summary>
        public static async Task<SeasonSeries[]> FindAllAsync(IOrm orm, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonSeriesFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(SeasonSeriesMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SeasonSeries.Create);
        }
        /// <summary>
        /// Batch writes pass items straight to the IOrm. Unlike the single-item methods, they do
        /// not set UpdateDateTimeUtc or UpdateLicenceNumber.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.InsertAll(orm, items, null);
        }
        public static Task<int> InsertAllAsync(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.InsertAllAsync(orm, items, null);
        }
        /// <summary>
        /// Items are mapped to their RecordData in list order. The returned int is whatever count
        /// IOrm.InsertAll reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<int> InsertAllAsync(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static int UpdateAll(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.UpdateAll(orm, items, null);
        }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.UpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Writes every item's RecordData as it stands; no originalItem comparison is made.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static int InsertOrUpdateAll(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.InsertOrUpdateAll(orm, items, null);
        }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SeasonSeries> items)
        {
            return SeasonSeriesOrm.InsertOrUpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Unlike the single-item InsertOrUpdate, this applies no timestamp, so callers must set it
        /// on each item if they need it.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SeasonSeries> items, IEnumerable<SeasonSeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// No field list exists here, because deletion goes by each item's RecordData alone.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<SeasonSeries> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }
        public static Task<int> DeleteAllAsync(IOrm orm, IList<SeasonSeries> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }
        /// <summary>
        /// Gives the enum's underlying integer, which is the form the IOrm and RecordDataComparer
        /// take for field positions.
        /// </summary>
        private static int CastFieldIndexToInt(SeasonSeriesFieldIndex index)
        {
            return (int)index;
        }
        /// <summary>
        /// Method group used with Utilities.ConvertAll to turn item lists into RecordData for the
        /// batch calls.
        /// </summary>
        private static RecordData GetRecordData(SeasonSeries item)
        {
            return item.RecordData;
        }
    }
}
