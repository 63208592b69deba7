/*
 * Helpers that load, insert, update, upsert and delete Pool records through an IOrm, each offered
 * as a synchronous method and a Task-returning one with the same steps. The single-item operations
 * hand item.RecordData itself to the orm, so the Pool object and its RecordData are the shared
 * state. Optional PoolFieldIndex lists are turned into int lists by CastFieldIndexToInt before
 * they reach the orm, and the shorter overloads pass null or 0 and forward to the longest one.
 * Single-item write paths set UpdateDateTimeUtc, and UpdateLicenceNumber when the licence number
 * is positive, before the orm call; the bulk *All methods set neither.
 */
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PoolOrm
    {
        public static bool Find(this Pool item, IOrm orm, int seasonId, int seriesId, int poolId, bool mustBeFound)
        {
            return Find(item, orm, seasonId, seriesId, poolId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Pool item, IOrm orm, int seasonId, int seriesId, int poolId, bool mustBeFound)
        {
            return FindAsync(item, orm, seasonId, seriesId, poolId, mustBeFound, null);
        }

        /// <summary>
        /// Points item at the requested key and selects into it. On true, item keeps the new key.
        /// On false, the saved key is put back: an item at (1, 2, 3) that calls Find(orm, 5, 6, 7,
        /// …) and finds nothing ends up at (1, 2, 3) again. If Select throws, the restore step is
        /// not reached and item keeps the requested key.
        /// </summary>
        public static bool Find(this Pool item, IOrm orm, int seasonId, int seriesId, int poolId, bool mustBeFound, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            int savedSeasonId;
            int savedSeriesId;
            int savedPoolId;
            // Read before SetKey overwrites the key, so that a miss can undo the change.
            item.GetKey(out savedSeasonId, out savedSeriesId, out savedPoolId);

            item.SetKey(seasonId, seriesId, poolId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedSeasonId, savedSeriesId, savedPoolId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find. The restore runs only after the
        /// awaited select has completed with false.
        /// </summary>
        public static async Task<bool> FindAsync(this Pool item, IOrm orm, int seasonId, int seriesId, int poolId, bool mustBeFound, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            int savedSeasonId;
            int savedSeriesId;
            int savedPoolId;
            item.GetKey(out savedSeasonId, out savedSeriesId, out savedPoolId);

            item.SetKey(seasonId, seriesId, poolId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedSeasonId, savedSeriesId, savedPoolId);
            return false;
        }

        public static bool Select(this Pool item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Pool item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects by the key fields currently set on item and reads into item.RecordData. The
        /// string "Pool" is passed to the orm with the record, and the result and the effect of
        /// mustBeFound come from orm.Select.
        /// </summary>
        public static bool Select(this Pool item, IOrm orm, bool mustBeFound, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Pool", Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Pool item, IOrm orm, bool mustBeFound, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Pool", Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// A licence number of 0 in these overloads means UpdateLicenceNumber is left as item
        /// already holds it.
        /// </summary>
        public static void AddNew(this Pool item, IOrm orm)
        {
            AddNew(item, orm, null, 0);
        }

        public static Task AddNewAsync(this Pool item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        public static void AddNew(this Pool item, IOrm orm, int licenceNumber)
        {
            AddNew(item, orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this Pool item, IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        public static void AddNew(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// A licenceNumber of 0 or less leaves UpdateLicenceNumber unchanged. So AddNew(item, orm,
        /// 42) sets it to 42, while AddNew(item, orm) keeps whatever value item held.
        /// UpdateDateTimeUtc is set to the current UTC time on each call, before the insert.
        /// </summary>
        public static void AddNew(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Both fields are written on item before the await, so item stays changed even if the
        /// insert then fails.
        /// </summary>
        public static async Task AddNewAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Without originalItem, the stamping step in the full overload is skipped. These updates
        /// therefore send UpdateDateTimeUtc and UpdateLicenceNumber exactly as item already holds
        /// them.
        /// </summary>
        public static bool Update(this Pool item, IOrm orm)
        {
            return Update(item, orm, null, null, 0);
        }

        public static Task<bool> UpdateAsync(this Pool item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        public static bool Update(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        public static Task<bool> UpdateAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        public static bool Update(this Pool item, IOrm orm, Pool originalItem, int licenceNumber)
        {
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this Pool item, IOrm orm, Pool originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Stamps only when originalItem is given and the comparer, built from
        /// PoolMetadata.Invariant and the same field list that goes to orm.Update, reports the two
        /// records as different. With originalItem null or an unchanged copy, both fields stay as
        /// they are. With a changed field and licenceNumber 7, UpdateLicenceNumber becomes 7 and
        /// UpdateDateTimeUtc becomes now. The comparison runs before stamping, and orm.Update runs
        /// in every case.
        /// </summary>
        public static bool Update(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, Pool originalItem, int licenceNumber)
        {
            if (originalItem != null && (new RecordDataComparer(PoolMetadata.Invariant, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt))).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.Update(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Not async: the comparison and stamping happen synchronously before this returns, and the
        /// returned task is the orm's own.
        /// </summary>
        public static Task<bool> UpdateAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, Pool originalItem, int licenceNumber)
        {
            if (originalItem != null && (new RecordDataComparer(PoolMetadata.Invariant, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt))).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Pool item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Pool item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        public static bool InsertOrUpdate(this Pool item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this Pool item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Unlike Update, this stamps on every call because it takes no original to compare
        /// against. The licence rule is the same as in AddNew.
        /// </summary>
        public static bool InsertOrUpdate(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Stamps item synchronously, then returns the orm's task directly.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this Pool item, IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by item.RecordData; what mustSucceed does when no row matches is decided by the
        /// orm.
        /// </summary>
        public static bool Delete(this Pool item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Pool item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a new Pool with only the key set, so the caller does not have to load the record
        /// first. Delete(orm, 5, 3, 7, true) deletes by SeasonId 5, SeriesId 3 and PoolId 7, with
        /// every other field left at the values new Pool() gives it.
        /// </summary>
        public static bool Delete(IOrm orm, int seasonId, int seriesId, int poolId, bool mustSucceed)
        {
            var item = new Pool();
            item.SetKey(seasonId, seriesId, poolId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int seasonId, int seriesId, int poolId, bool mustSucceed)
        {
            var item = new Pool();
            item.SetKey(seasonId, seriesId, poolId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// The three ids together are the key used by Find and by the static Delete. SetKey and
        /// GetKey both take them in the order season, series, pool.
        /// </summary>
        public static void SetKey(this Pool item, int seasonId, int seriesId, int poolId)
        {
            item.SeasonId = seasonId;
            item.SeriesId = seriesId;
            item.PoolId = poolId;
        }

        public static void GetKey(this Pool item, out int seasonId, out int seriesId, out int poolId)
        {
            seasonId = item.SeasonId;
            seriesId = item.SeriesId;
            poolId = item.PoolId;
        }

        /// <summary>
        /// Reads rows described by PoolMetadata.Invariant and wraps each returned RecordData with
        /// Pool.Create. The field list, sqlCondition, order-by list and topLimitCount pass straight
        /// to orm.ReadAll. The default topLimitCount of -1, and distinct set to false, are
        /// forwarded unchanged.
        /// </summary>
        public static Pool[] FindAll(IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PoolFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike FindAll, this overload has no default arguments, so callers must pass all five
        /// values.
        /// </summary>
        public static Task<Pool[]> FindAllAsync(IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PoolFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// The order-by list goes through the same CastFieldIndexToInt conversion as the field list
        /// before reaching orm.ReadAll.
        /// </summary>
        public static Pool[] FindAll(IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PoolFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var itemDatas = orm.ReadAll(PoolMetadata.Invariant, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<PoolFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            return Utilities.ConvertAll<RecordData, Pool>(itemDatas, Pool.Create);
        }

        public static async Task<Pool[]> FindAllAsync(IOrm orm, IEnumerable<PoolFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PoolFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var itemDatas = await orm.ReadAllAsync(PoolMetadata.Invariant, Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<PoolFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
            return Utilities.ConvertAll<RecordData, Pool>(itemDatas, Pool.Create);
        }

        /// <summary>
        /// Items are reduced to their RecordData with GetRecordData and handed over in a single
        /// call. Unlike AddNew, no timestamp or licence stamping happens, and the returned int
        /// comes from orm.InsertAll.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Pool> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Pool> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Each item is sent as it stands, without the change check or stamping that Update does.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Pool> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Pool> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Unlike InsertOrUpdate, items are not stamped here, so UpdateDateTimeUtc must be set on
        /// each item beforehand if it is meant to change.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Pool> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Pool> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Pool> items, IEnumerable<PoolFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<PoolFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by each item's RecordData and takes no field list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Pool> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Pool> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll<Pool, RecordData>(items, GetRecordData));
        }

        /// <summary>
        /// Used by every NullableConvertAll call in this class to turn PoolFieldIndex values into
        /// the int field numbers the orm takes; the result is the enum's underlying value.
        /// </summary>
        private static int CastFieldIndexToInt(PoolFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Projection used by the bulk methods so that the orm receives RecordData objects rather
        /// than Pool objects.
        /// </summary>
        private static RecordData GetRecordData(Pool item)
        {
            return item.RecordData;
        }
    }
}
