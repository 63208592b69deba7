/*
 * Maps Season objects onto the generic IOrm calls by passing each item's RecordData and converting
 * typed SeasonFieldIndex lists to int lists through CastFieldIndexToInt. Most short overloads fill
 * in defaults (a null field list, a null original item, licence 0, distinct false) and forward to
 * one full overload, where the real work is done. Single-item inserts and upserts always stamp
 * UpdateLicenceNumber and UpdateDateTimeUtc on the item before calling the ORM, updates stamp only
 * on a detected change, and bulk calls pass items unchanged. SetKey and GetKey touch only
 * SeasonId, which matches the one-field primary key in the season metadata.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Extension helpers that map Season objects onto the generic IOrm calls, turning typed field
    /// indexes into plain ints.
    /// </summary>
    public static class SeasonOrm
    {
        /// <summary>
        /// Passes a null field list, so the lookup loads every field; key handling on a miss lives
        /// in the five-argument overload.
        /// </summary>
        public static bool Find(this Season item, IOrm orm, int seasonId, bool mustBeFound)
        {
            return Find(item, orm, seasonId, mustBeFound, null);
        }

        /// <summary>
        /// Async twin of the four-argument Find, also forwarding a null field list.
        /// </summary>
        public static Task<bool> FindAsync(this Season item, IOrm orm, int seasonId, bool mustBeFound)
        {
            return FindAsync(item, orm, seasonId, mustBeFound, null);
        }

        /// <summary>
        /// On a miss, the key is put back to its value before the call, so a failed lookup leaves
        /// the caller's key as it was. Example: the item holds 3, Find(7) fails, and the key is 3
        /// again. Fields that Select filled before failing are not restored.
        /// </summary>
        public static bool Find(this Season item, IOrm orm, int seasonId, bool mustBeFound, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // The current key is read before it is overwritten, so it can be put back if the
            // select misses.
            int initialId;
            item.GetKey(out initialId);

            // Select reads by whatever key the item holds, so the requested id must be set first.
            item.SetKey(seasonId);
            // Only a false result restores the key; if Select throws instead, the exception leaves
            // the method and the item keeps seasonId as its key.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Reached only on a false result from Select.
            item.SetKey(initialId);
            return false;
        }

        /// <summary>
        /// Same rules as the synchronous Find; the key is restored only after the awaited select
        /// returns false.
        /// </summary>
        public static async Task<bool> FindAsync(this Season item, IOrm orm, int seasonId, bool mustBeFound, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // Captured before the first await, so the restored key is the one the item held on
            // entry.
            int initialId;
            item.GetKey(out initialId);

            item.SetKey(seasonId);
            // As in Find, an exception from the awaited select skips the restore below and leaves
            // seasonId on the item.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(initialId);
            return false;
        }

        /// <summary>
        /// Forwards a null field list, so every field is read.
        /// </summary>
        public static bool Select(this Season item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Season item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// A null fieldIndexes list is passed on as null, which stands for every field.
        /// </summary>
        public static bool Select(this Season item, IOrm orm, bool mustBeFound, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // Only the int form of each index reaches the ORM; for example, the index for the name
            // column becomes 1, its position in the season field array.
            return orm.Select(item.RecordData, mustBeFound, "Season", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this Season item, IOrm orm, bool mustBeFound, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // Same conversion as Select; the string name and the converted list are passed through
            // unchanged.
            return orm.SelectAsync(item.RecordData, mustBeFound, "Season", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Licence 0 keeps the item's existing UpdateLicenceNumber, and the null list inserts every
        /// field.
        /// </summary>
        public static void AddNew(this Season item, IOrm orm)
        {
            AddNew(item, orm, null, 0);
        }

        public static Task AddNewAsync(this Season item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        /// <summary>
        /// A positive licence overwrites the item's UpdateLicenceNumber before the insert; 0 or
        /// less keeps it.
        /// </summary>
        public static void AddNew(this Season item, IOrm orm, int licenceNumber)
        {
            AddNew(item, orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this Season item, IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        /// <summary>
        /// Writes only the listed fields, with licence 0 so the item's licence is kept.
        /// </summary>
        public static void AddNew(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// A licence of 0 or less keeps the UpdateLicenceNumber already on the item. The timestamp
        /// is always set, and it is set on the item itself, so the caller sees it.
        /// </summary>
        public static void AddNew(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Only positive numbers count, which is why the overloads that take no licence pass 0.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }

            // Set before Insert, so the record handed to the ORM already holds the new time; if
            // Insert throws, the item stays stamped.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Stamps the item before awaiting the insert, the same way as AddNew.
        /// </summary>
        public static async Task AddNewAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Same licence rule as AddNew.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }

            // The stamp is set before the await, so it stays on the item even if the insert task
            // faults.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// With no original item nothing is stamped, so the item's current licence and time are
        /// written as they stand.
        /// </summary>
        public static bool Update(this Season item, IOrm orm)
        {
            return Update(item, orm, null, null, 0);
        }

        public static Task<bool> UpdateAsync(this Season item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        /// <summary>
        /// Restricts both the written columns and, in the full overload, the comparison to the
        /// listed fields.
        /// </summary>
        public static bool Update(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        public static Task<bool> UpdateAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// Compares and writes the whole record, since the field list is null.
        /// </summary>
        public static bool Update(this Season item, IOrm orm, Season originalItem, int licenceNumber)
        {
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this Season item, IOrm orm, Season originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Stamps licence and time only when originalItem is given and differs in the compared
        /// fields. With no originalItem, the row is written unstamped. The comparison uses the same
        /// field subset that is written.
        /// </summary>
        public static bool Update(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, Season originalItem, int licenceNumber)
        {
            // The comparer must run before the stamp, or the fresh time would always make the two
            // records differ.
            if (originalItem != null && new RecordDataComparer(SeasonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                // Same licence rule as AddNew: a positive value overwrites, 0 or less keeps the
                // item's value.
                if (licenceNumber > 0)
                {
                    item.UpdateLicenceNumber = licenceNumber;
                }

                // Reached only when originalItem exists and differs, so an unchanged record keeps
                // its old time.
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // The field list is converted again here; the earlier conversion inside the condition
            // is not kept.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Same rules as Update. Stamping happens synchronously before the task is returned.
        /// </summary>
        public static Task<bool> UpdateAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, Season originalItem, int licenceNumber)
        {
            // Runs synchronously, so a changed item is already stamped when the task is returned,
            // even if the caller never awaits it.
            if (originalItem != null && new RecordDataComparer(SeasonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                {
                    item.UpdateLicenceNumber = licenceNumber;
                }

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // The ORM's task is returned directly; its result is the bool the update reports.
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Licence 0 and a null field list, so only the time is stamped and every field is written.
        /// </summary>
        public static bool InsertOrUpdate(this Season item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Season item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        /// <summary>
        /// A positive licence overwrites the item's licence, then the whole record is inserted or
        /// updated.
        /// </summary>
        public static bool InsertOrUpdate(this Season item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this Season item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Stamps on every call, whether the row ends up inserted or updated.
        /// </summary>
        public static bool InsertOrUpdate(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Same licence rule as AddNew.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }

            // No comparison happens here, unlike Update, so even an unchanged record gets a new
            // time.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Stamping runs at call time, before the ORM's task is created, as in UpdateAsync.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this Season item, IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// No stamping for deletes; mustSucceed is passed straight to the ORM.
        /// </summary>
        public static bool Delete(this Season item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Season item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone, using a blank Season with only SeasonId set.
        /// </summary>
        public static bool Delete(IOrm orm, int seasonId, bool mustSucceed)
        {
            // A new Season only needs its key set, because the primary key is the single leading
            // field.
            var item = new Season();
            item.SetKey(seasonId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int seasonId, bool mustSucceed)
        {
            var item = new Season();
            item.SetKey(seasonId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// SeasonId is the whole key; if the primary key gains fields, this method, GetKey and Find
        /// must change together.
        /// </summary>
        public static void SetKey(this Season item, int seasonId)
        {
            item.SeasonId = seasonId;
        }

        /// <summary>
        /// Used by Find and FindAsync to save the key before overwriting it.
        /// </summary>
        public static void GetKey(this Season item, out int seasonId)
        {
            seasonId = item.SeasonId;
        }

        /// <summary>
        /// Only this synchronous form has optional parameters; the five-argument async form
        /// requires them all.
        /// </summary>
        public static Season[] FindAll(IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SeasonFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<Season[]> FindAllAsync(IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// topLimitCount and distinct go straight to ReadAll; each row read becomes a new Season.
        /// </summary>
        public static Season[] FindAll(IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Both the selected fields and the order-by fields are converted to ints, and each
            // RecordData that ReadAll returns is wrapped by Season.Create, one Season per row, in
            // the same order.
            return orm.ReadAll(SeasonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Season.Create);
        }

        public static async Task<Season[]> FindAllAsync(IOrm orm, IEnumerable<SeasonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SeasonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The parentheses make the await finish before ConvertAll runs on the returned array.
            return (await orm.ReadAllAsync(SeasonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(Season.Create);
        }

        /// <summary>
        /// Null field list, so every field of each item is inserted.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Season> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Season> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Bulk calls never stamp licence or time, so the items are written as they are.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // Each item contributes only its RecordData through GetRecordData, and the ORM's int
            // result is returned as it stands.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Null field list, so every field of each item is updated.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Season> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Season> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // As with InsertAll, items are written unstamped.
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Null field list, so every field of each item is written.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Season> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Season> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            // Unlike the single-item InsertOrUpdate, no licence or time is set here.
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Season> items, IEnumerable<SeasonFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes take no field list; each item's RecordData is passed as is.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Season> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Season> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// The cast gives the enum's numeric value, which lines up with a column only while enum
        /// values match positions in the season field array.
        /// </summary>
        private static int CastFieldIndexToInt(SeasonFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method-group helper for ConvertAll in the bulk calls.
        /// </summary>
        private static RecordData GetRecordData(Season item)
        {
            return item.RecordData;
        }
    }
}
