/*
 * Loads and saves Official records by passing their RecordData to an IOrm. Most members are
 * extension methods on Official; static helpers handle delete by key and bulk reads and writes.
 * Each short overload fills in null field indexes, a null original or a licence number of 0, then
 * calls one full sync or async overload where the work is done. OfficialFieldIndex values are cast
 * to int before they reach the orm. Before the orm call, insert and upsert set UpdateDateTimeUtc,
 * and also UpdateLicenceNumber when the number is positive. Update sets them only when an original
 * is given and differs. Find changes the item's key and puts the old key back if the select fails.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public static class OfficialOrm
    {
        /// <summary>
        /// Looks up the row whose key is officialId and loads it into item, passing no field index
        /// list to the select.
        /// </summary>
        public static bool Find(this Official item, global::DalneTor.Metadata.IOrm orm, int officialId, bool mustBeFound)
        {
            return Find(item, orm, officialId, mustBeFound, fieldIndexes: null);
        }
        public static global::System.Threading.Tasks.Task<bool> FindAsync(this Official item, global::DalneTor.Metadata.IOrm orm, int officialId, bool mustBeFound)
        {
            return FindAsync(item, orm, officialId, mustBeFound, fieldIndexes: null);
        }
        /// <summary>
        /// Saves the current key, writes officialId in its place and selects. If nothing is loaded,
        /// the saved key is written back. For example, an item holding id 5 asked for id 9 with no
        /// match returns false with OfficialId back at 5. On success the new key stays. This method
        /// saves and restores only the key.
        /// </summary>
        public static bool Find(this Official item, global::DalneTor.Metadata.IOrm orm, int officialId, bool mustBeFound, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            GetKey(item, out int savedOfficialId);
            SetKey(item, officialId);
            if (Select(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedOfficialId);
            return false;
        }
        /// <summary>
        /// Uses the same save, swap and restore steps as Find. The old key is restored only after
        /// the awaited select has returned false.
        /// </summary>
        public static async global::System.Threading.Tasks.Task<bool> FindAsync(this Official item, global::DalneTor.Metadata.IOrm orm, int officialId, bool mustBeFound, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            GetKey(item, out int savedOfficialId);
            SetKey(item, officialId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) return true;
            SetKey(item, savedOfficialId);
            return false;
        }
        public static bool Select(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, fieldIndexes: null);
        }
        public static global::System.Threading.Tasks.Task<bool> SelectAsync(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, fieldIndexes: null);
        }
        /// <summary>
        /// Reads the row for the key already set on item into item.RecordData, using the table name
        /// "Official". mustBeFound is passed to the orm unchanged, and the orm's result is returned
        /// as is.
        /// </summary>
        public static bool Select(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustBeFound, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Official", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static global::System.Threading.Tasks.Task<bool> SelectAsync(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustBeFound, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Official", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Inserts with no field list and a licence number of 0, so UpdateLicenceNumber keeps
        /// whatever value the item already has.
        /// </summary>
        public static void AddNew(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            AddNew(item, orm, fieldIndexes: null, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task AddNewAsync(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: 0);
        }
        public static void AddNew(this Official item, global::DalneTor.Metadata.IOrm orm, int licenceNumber)
        {
            AddNew(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
        }
        public static global::System.Threading.Tasks.Task AddNewAsync(this Official item, global::DalneTor.Metadata.IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
        }
        public static void AddNew(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task AddNewAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, licenceNumber: 0);
        }
        /// <summary>
        /// The full insert overload: it stamps the item's audit fields, then inserts it.
        /// </summary>
        public static void AddNew(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Only a positive licence number overwrites UpdateLicenceNumber; 0 or a negative
            // number keeps the current value. For example, 0 leaves it alone, while 42 sets it to
            // 42.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            // The timestamp is set before Insert runs, so the write uses the new value rather than
            // an earlier one.
            item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static async global::System.Threading.Tasks.Task AddNewAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// With no original to compare against, the item is written without changing its timestamp
        /// or licence number.
        /// </summary>
        public static bool Update(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            return Update(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task<bool> UpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            return UpdateAsync(item, orm, fieldIndexes: null, originalItem: null, licenceNumber: 0);
        }
        public static bool Update(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, originalItem: null, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task<bool> UpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, originalItem: null, licenceNumber: 0);
        }
        public static bool Update(this Official item, global::DalneTor.Metadata.IOrm orm, Official originalItem, int licenceNumber)
        {
            return Update(item, orm, fieldIndexes: null, originalItem, licenceNumber);
        }
        public static global::System.Threading.Tasks.Task<bool> UpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, Official originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, fieldIndexes: null, originalItem, licenceNumber);
        }
        /// <summary>
        /// The full update overload. The audit fields change only when originalItem is supplied and
        /// the compared fields differ. The record is passed to orm.Update in every case, whether or
        /// not anything differed.
        /// </summary>
        public static bool Update(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, Official originalItem, int licenceNumber)
        {
            if (originalItem != null)
            {
                // The comparer uses the Official invariant metadata and the given field indexes
                // converted to int. So when a field list is supplied, the check is limited to
                // those fields.
                global::DalneTor.Metadata.RecordDataComparer comparer = new global::DalneTor.Metadata.RecordDataComparer(OfficialMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
                // A nonzero result means the two records differ. An equal result skips the
                // stamping, so an unchanged row keeps its old UpdateDateTimeUtc and
                // UpdateLicenceNumber.
                if (comparer.Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                    item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
                }
            }
            // The result comes straight from the orm; this method adds no logic of its own to it.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// The async form of Update, with the same compare-then-stamp rule. The comparison and
        /// stamping run synchronously before the orm task is created.
        /// </summary>
        public static global::System.Threading.Tasks.Task<bool> UpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, Official originalItem, int licenceNumber)
        {
            if (originalItem != null)
            {
                global::DalneTor.Metadata.RecordDataComparer comparer = new global::DalneTor.Metadata.RecordDataComparer(OfficialMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
                if (comparer.Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                    item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
                }
            }
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static bool InsertOrUpdate(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: 0);
        }
        public static bool InsertOrUpdate(this Official item, global::DalneTor.Metadata.IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
        }
        public static global::System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes: null, licenceNumber: licenceNumber);
        }
        public static bool InsertOrUpdate(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, licenceNumber: 0);
        }
        public static global::System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, licenceNumber: 0);
        }
        /// <summary>
        /// Unlike Update, this always sets the timestamp because there is no original to compare
        /// with, then leaves the choice between insert and update to the orm.
        /// </summary>
        public static bool InsertOrUpdate(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static global::System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Official item, global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = global::System.DateTime.UtcNow;
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Removes the row that item's record identifies. mustSucceed is passed to the orm
        /// unchanged.
        /// </summary>
        public static bool Delete(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        public static global::System.Threading.Tasks.Task<bool> DeleteAsync(this Official item, global::DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Deletes by key alone. A new Official with only OfficialId set is passed to the instance
        /// Delete, so its other fields keep the values a new record starts with.
        /// </summary>
        public static bool Delete(global::DalneTor.Metadata.IOrm orm, int officialId, bool mustSucceed)
        {
            Official item = new Official();
            SetKey(item, officialId);

            return Delete(item, orm, mustSucceed);
        }
        public static global::System.Threading.Tasks.Task<bool> DeleteAsync(global::DalneTor.Metadata.IOrm orm, int officialId, bool mustSucceed)
        {
            Official item = new Official();
            SetKey(item, officialId);

            return DeleteAsync(item, orm, mustSucceed);
        }
        /// <summary>
        /// SetKey and GetKey are the only members here that touch OfficialId directly. Find uses
        /// them to save and restore the key, and delete by id uses SetKey.
        /// </summary>
        public static void SetKey(this Official item, int officialId)
        {
            item.OfficialId = officialId;
        }
        public static void GetKey(this Official item, out int officialId)
        {
            officialId = item.OfficialId;
        }
        /// <summary>
        /// Shorthand for a query that does not ask for distinct rows; the full overload does the
        /// work.
        /// </summary>
        public static Official[] FindAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, string sqlCondition, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
        }
        public static global::System.Threading.Tasks.Task<Official[]> FindAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, string sqlCondition, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct: false);
        }
        /// <summary>
        /// Makes one ReadAll call on the Official invariant metadata. It passes the chosen fields,
        /// the SQL condition text as given, the ordering fields, the row limit and the distinct
        /// flag. Each record that comes back is then wrapped with Official.Create to build the
        /// result array.
        /// </summary>
        public static Official[] FindAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, string sqlCondition, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(OfficialMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Official.Create);
        }
        public static async global::System.Threading.Tasks.Task<Official[]> FindAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes, string sqlCondition, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(OfficialMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Official.Create);
        }
        public static int InsertAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return InsertAll(orm, items, fieldIndexes: null);
        }
        public static global::System.Threading.Tasks.Task<int> InsertAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return InsertAllAsync(orm, items, fieldIndexes: null);
        }
        /// <summary>
        /// Gathers each item's RecordData in list order and passes them to the orm in one InsertAll
        /// call. The returned int is whatever the orm reports.
        /// </summary>
        public static int InsertAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static global::System.Threading.Tasks.Task<int> InsertAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Bulk update with no field list; the full overload passes the records through unchanged.
        /// </summary>
        public static int UpdateAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return UpdateAll(orm, items, fieldIndexes: null);
        }
        public static global::System.Threading.Tasks.Task<int> UpdateAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return UpdateAllAsync(orm, items, fieldIndexes: null);
        }
        public static int UpdateAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static global::System.Threading.Tasks.Task<int> UpdateAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Bulk insert-or-update. Unlike the single-item version, it does not stamp
        /// UpdateDateTimeUtc or UpdateLicenceNumber on any item before writing.
        /// </summary>
        public static int InsertOrUpdateAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return InsertOrUpdateAll(orm, items, fieldIndexes: null);
        }
        public static global::System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
        }
        public static int InsertOrUpdateAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static global::System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items, global::System.Collections.Generic.IEnumerable<OfficialFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Passes only the records to the orm; DeleteAll takes no field list.
        /// </summary>
        public static int DeleteAll(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }
        public static global::System.Threading.Tasks.Task<int> DeleteAllAsync(global::DalneTor.Metadata.IOrm orm, global::System.Collections.Generic.IList<Official> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }
        /// <summary>
        /// Converts a field index enum into the int position the orm and the comparer expect, using
        /// the enum's numeric value as it is.
        /// </summary>
        private static int CastFieldIndexToInt(OfficialFieldIndex index)
        {
            return (int)index;
        }
        /// <summary>
        /// Projection used with ConvertAll to turn a list of Official into the records the orm
        /// works with.
        /// </summary>
        private static global::DalneTor.Metadata.RecordData GetRecordData(Official item)
        {
            return item.RecordData;
        }
    }
}
