/*
 * Provides extension and static helpers that read and write Series records through an IOrm by
 * handing it each item's RecordData, together with the table name "Series" or
 * SeriesMetadata.Invariant. Every operation comes as a synchronous and an asynchronous pair, and
 * the shorter overloads fill in defaults (a null field list, licence number 0, no original item)
 * before forwarding to the fullest overload. Field-index enums are turned into ints through
 * NullableConvertAll with CastFieldIndexToInt, and lists of Series become RecordData lists through
 * ConvertAll with GetRecordData. The single-item write paths stamp UpdateDateTimeUtc, and
 * optionally UpdateLicenceNumber, on the caller's item before the ORM call runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.GameAnalysis;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class SeriesOrm
    {
        /// <summary>
        /// Passes null as the field list to the fullest Find overload.
        /// </summary>
        public static bool Find(this Series item, IOrm orm, int seriesId, bool mustBeFound)
        {
            return Find(item, orm, seriesId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Series item, IOrm orm, int seriesId, bool mustBeFound)
        {
            return FindAsync(item, orm, seriesId, mustBeFound, null);
        }

        /// <summary>
        /// Finds a record by temporarily moving the item to the requested key. For example, with an
        /// item whose key is 7, Find(orm, 12, false) writes 12 and selects; on a true result the
        /// item keeps key 12, and on false it goes back to 7.
        /// </summary>
        public static bool Find(this Series item, IOrm orm, int seriesId, bool mustBeFound,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            int savedSeriesId;

            // The current key is read before SetKey overwrites it, because it is needed to restore
            // the key when the select fails.
            item.GetKey(out savedSeriesId);
            item.SetKey(seriesId);

            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // The key is restored only when Select returns false. If Select throws, the item is
            // left holding seriesId.
            item.SetKey(savedSeriesId);

            return false;
        }

        /// <summary>
        /// Async twin of Find: it runs the same save, set and restore sequence around an awaited
        /// SelectAsync.
        /// </summary>
        public static async Task<bool> FindAsync(this Series item, IOrm orm, int seriesId, bool mustBeFound,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            int savedSeriesId;

            item.GetKey(out savedSeriesId);
            item.SetKey(seriesId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedSeriesId);

            return false;
        }

        public static bool Select(this Series item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Series item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Select uses whatever key is already in the item's record data, which is why Find calls
        /// SetKey first. mustBeFound is passed straight to the ORM.
        /// </summary>
        public static bool Select(this Series item, IOrm orm, bool mustBeFound,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Series",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Series item, IOrm orm, bool mustBeFound,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Series",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Passes licence number 0, so AddNew leaves UpdateLicenceNumber as it is and only stamps
        /// the time.
        /// </summary>
        public static void AddNew(this Series item, IOrm orm)
        {
            AddNew(item, orm, null, 0);
        }

        public static Task AddNewAsync(this Series item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        public static void AddNew(this Series item, IOrm orm, int licenceNumber)
        {
            AddNew(item, orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this Series item, IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        public static void AddNew(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Stamps the audit fields on the item and then inserts it. A licenceNumber of 42 is
        /// written to UpdateLicenceNumber, while 0 or -3 leaves it unchanged. UpdateDateTimeUtc is
        /// overwritten with the current UTC time on every call, before Insert runs.
        /// </summary>
        public static void AddNew(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Same stamping as AddNew. The fields are set before the await, so they are already
        /// changed when the task is handed back.
        /// </summary>
        public static async Task AddNewAsync(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// With no original item, the change check in the full overload is skipped and no audit
        /// field is touched, but the update still runs.
        /// </summary>
        public static bool Update(this Series item, IOrm orm)
        {
            return Update(item, orm, null, null, 0);
        }

        public static Task<bool> UpdateAsync(this Series item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        public static bool Update(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        public static Task<bool> UpdateAsync(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// Passes a null field list, so the full overload compares and updates using that null
        /// list.
        /// </summary>
        public static bool Update(this Series item, IOrm orm, Series originalItem, int licenceNumber)
        {
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this Series item, IOrm orm, Series originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Stamps the audit fields only when an original item is given and it differs from the
        /// item. If originalItem is null, or Compare returns 0 because the two are equal,
        /// UpdateLicenceNumber and UpdateDateTimeUtc keep their current values. orm.Update is
        /// called in every case, and its result is returned.
        /// </summary>
        public static bool Update(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes,
            Series originalItem, int licenceNumber)
        {
            // The comparer is built from the same field list that is later passed to orm.Update,
            // so the change check and the written fields come from one list.
            if ((originalItem != null) && ((new RecordDataComparer(SeriesMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))).Compare(item.RecordData,
                originalItem.RecordData) != 0))
            {
                // Only a positive licence number replaces the stored one, the same rule used by
                // AddNew.
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// This method is not marked async: the comparison and stamping run synchronously before
        /// the ORM's task is returned.
        /// </summary>
        public static Task<bool> UpdateAsync(this Series item, IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes,
            Series originalItem, int licenceNumber)
        {
            if ((originalItem != null) && ((new RecordDataComparer(SeriesMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))).Compare(item.RecordData,
                originalItem.RecordData) != 0))
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Series item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Series item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        public static bool InsertOrUpdate(this Series item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this Series item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this Series item, IOrm orm,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Series item, IOrm orm,
            IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Unlike Update, this stamps UpdateDateTimeUtc on every call, with no comparison against
        /// an original item. The licence number is written only when it is positive.
        /// </summary>
        public static bool InsertOrUpdate(this Series item, IOrm orm,
            IEnumerable<SeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Same unconditional stamping as InsertOrUpdate, done synchronously before the ORM's task
        /// is returned.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this Series item, IOrm orm,
            IEnumerable<SeriesFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Hands the item's whole record data to the ORM and forwards mustSucceed unchanged.
        /// </summary>
        public static bool Delete(this Series item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Series item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by id without loading the row first. It builds a fresh Series, sets only its
        /// key, and passes it to the instance Delete, so every other field keeps the default from
        /// the Series constructor.
        /// </summary>
        public static bool Delete(IOrm orm, int seriesId, bool mustSucceed)
        {
            var item = new Series();
            item.SetKey(seriesId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int seriesId, bool mustSucceed)
        {
            var item = new Series();
            item.SetKey(seriesId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The key of a Series is the single SeriesId field. Find and the delete-by-id methods go
        /// through this method and GetKey.
        /// </summary>
        public static void SetKey(this Series item, int seriesId)
        {
            item.SeriesId = seriesId;
        }

        public static void GetKey(this Series item, out int seriesId)
        {
            seriesId = item.SeriesId;
        }

        /// <summary>
        /// Only this synchronous overload has optional parameters. The defaults give no field list,
        /// no condition, no ordering and topLimitCount -1, and distinct is fixed to false.
        /// </summary>
        public static Series[] FindAll(IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes = null,
            string sqlCondition = null, IEnumerable<SeriesFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<Series[]> FindAllAsync(IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SeriesFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through SeriesMetadata.Invariant and wraps each returned RecordData with
        /// Series.Create. sqlCondition is passed to the ORM as raw text.
        /// </summary>
        public static Series[] FindAll(IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SeriesFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(SeriesMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                Series.Create);
        }

        /// <summary>
        /// Async twin of FindAll: the Series.Create conversion runs after the awaited read
        /// completes.
        /// </summary>
        public static async Task<Series[]> FindAllAsync(IOrm orm, IEnumerable<SeriesFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<SeriesFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(SeriesMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                Series.Create);
        }

        /// <summary>
        /// Bulk insert with no audit stamping: unlike AddNew, UpdateDateTimeUtc and
        /// UpdateLicenceNumber are left as the caller set them. The count comes from the ORM.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Series> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Series> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<Series> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Series> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk update: like InsertAll, it does no comparison against originals and stamps no audit
        /// fields.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Series> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Series> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk insert-or-update: unlike the single-item InsertOrUpdate, it stamps no audit fields
        /// before calling the ORM.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Series> items, IEnumerable<SeriesFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes every item by passing the record data of each one to the ORM. The ORM decides
        /// the count it returns.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Series> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Series> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Passes the enum's underlying number through unchanged, so each SeriesFieldIndex value
        /// must equal its field position in the Series record.
        /// </summary>
        private static int CastFieldIndexToInt(SeriesFieldIndex index)
        {
            return (int)index;
        }

        private static RecordData GetRecordData(Series item)
        {
            return item.RecordData;
        }
    }
}
