/*
 * Gives callers typed helpers to load, save and delete Club entities through an IOrm. The helpers
 * work on each Club's RecordData and turn ClubFieldIndex lists into the int positions IOrm takes.
 * Most operations come as a sync and an async twin, and the short overloads forward to a full one
 * with null field indexes, a null original item or a licence number of 0. Writes stamp
 * UpdateDateTimeUtc, and also UpdateLicenceNumber when the number is positive, before the record
 * reaches IOrm. Find uses SetKey and GetKey to try a key and put the old one back on a miss.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    #region Class ClubOrm

    /// <summary>ClubOrm contains typed ORM methods for the Club entity.</summary>
    public static class ClubOrm
    {
        #region Find methods

        /// <summary>Find a Club.</summary>
        public static bool Find(this Club item, IOrm orm, int clubId, bool mustBeFound)
            => Find(item, orm, clubId, mustBeFound, null);

        /// <summary>Find a Club.</summary>
        public static Task<bool> FindAsync(this Club item, IOrm orm, int clubId, bool mustBeFound)
           => FindAsync(item, orm, clubId, mustBeFound, null);

        /// <summary>Find a Club.</summary>
        public static bool Find(this Club item, IOrm orm, int clubId, bool mustBeFound,
            IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            // Save key.
            int oSavedClubId;
            // The current key is captured first, so that a miss can leave the item pointing at the
            // record it held before.
            item.GetKey(out oSavedClubId);

            // Find.
            item.SetKey(clubId);
            // On success the item keeps clubId and whatever Select loaded. If Select throws, the
            // restore below is skipped and the item is left holding clubId.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore key.
            item.SetKey(oSavedClubId);
            // This restores the key alone, not any other field of the record.
            return false;
        }

        /// <summary>Find a Club.</summary>
        public static async Task<bool> FindAsync(this Club item, IOrm orm, int clubId,
            bool mustBeFound, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            // Save key.
            int oSavedClubId;
            item.GetKey(out oSavedClubId);

            // Find.
            item.SetKey(clubId);
            // This follows the same save, try and restore steps as Find. While the await is
            // pending, the item already holds clubId, so other code reading it meanwhile sees the
            // new key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore key.
            item.SetKey(oSavedClubId);
            return false;
        }

        #endregion

        #region Single item methods

        /// <summary>Select a Club.</summary>
        public static bool Select(this Club item, IOrm orm, bool mustBeFound)
            => Select(item, orm, mustBeFound, null);

        /// <summary>Select a Club.</summary>
        public static Task<bool> SelectAsync(this Club item, IOrm orm, bool mustBeFound)
            => SelectAsync(item, orm, mustBeFound, null);

        /// <summary>Select a Club.</summary>
        public static bool Select(this Club item, IOrm orm, bool mustBeFound,
            IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            // The entity name "Club" goes to IOrm with the record. fieldIndexes, which the shorter
            // overloads pass as null, is converted to ints by NullableConvertAll.
            return orm.Select(item.RecordData, mustBeFound, "Club",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Select a Club.</summary>
        public static Task<bool> SelectAsync(this Club item, IOrm orm, bool mustBeFound,
            IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Club",
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Add a new Club.</summary>
        public static void AddNew(this Club item, IOrm orm)
            => AddNew(item, orm, null, 0);

        /// <summary>Add a new Club.</summary>
        public static Task AddNewAsync(this Club item, IOrm orm)
            => AddNewAsync(item, orm, null, 0);

        /// <summary>Add a new Club.</summary>
        public static void AddNew(this Club item, IOrm orm, int licenceNumber)
            => AddNew(item, orm, null, licenceNumber);

        /// <summary>Add a new Club.</summary>
        public static Task AddNewAsync(this Club item, IOrm orm, int licenceNumber)
            => AddNewAsync(item, orm, null, licenceNumber);

        /// <summary>Add a new Club.</summary>
        public static void AddNew(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => AddNew(item, orm, fieldIndexes, 0);

        /// <summary>Add a new Club.</summary>
        public static Task AddNewAsync(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => AddNewAsync(item, orm, fieldIndexes, 0);

        /// <summary>Add a new Club.</summary>
        public static void AddNew(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            int licenceNumber)
        {
            // A licence number of 0 or less leaves the existing UpdateLicenceNumber untouched,
            // which the shorter overloads rely on. The timestamp is always refreshed before the
            // insert, so the item is changed even if Insert then throws.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Add a new Club.</summary>
        public static async Task AddNewAsync(this Club item, IOrm orm,
            IEnumerable<ClubFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            // Stamping happens before the await, so the item already carries the new values while
            // the insert is in progress.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Update a Club.</summary>
        public static bool Update(this Club item, IOrm orm)
            => Update(item, orm, null, null, 0);

        /// <summary>Update a Club.</summary>
        public static Task<bool> UpdateAsync(this Club item, IOrm orm)
            => UpdateAsync(item, orm, null, null, 0);

        /// <summary>Update a Club.</summary>
        public static bool Update(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => Update(item, orm, fieldIndexes, null, 0);

        /// <summary>Update a Club.</summary>
        public static Task<bool> UpdateAsync(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => UpdateAsync(item, orm, fieldIndexes, null, 0);

        /// <summary>Update a Club.</summary>
        public static bool Update(this Club item, IOrm orm, Club originalItem, int licenceNumber)
            => Update(item, orm, null, originalItem, licenceNumber);

        /// <summary>Update a Club.</summary>
        public static Task<bool> UpdateAsync(this Club item, IOrm orm, Club originalItem, int licenceNumber)
            => UpdateAsync(item, orm, null, originalItem, licenceNumber);

        /// <summary>Update a Club.</summary>
        public static bool Update(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            Club originalItem, int licenceNumber)
        {
            // Update.
            if (originalItem != null &&
                new RecordDataComparer(ClubMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                // The stamps are applied only when an original is given and RecordDataComparer,
                // limited to the chosen fields, reports a difference. For example, Update(item,
                // orm) passes a null original, so nothing is stamped. With an original whose name
                // differs and licenceNumber 5, UpdateLicenceNumber becomes 5 and the time is set
                // to now.
                if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // The update is sent whether or not anything was stamped, and the bool returned is
            // IOrm's answer.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Update a Club.</summary>
        public static Task<bool> UpdateAsync(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            Club originalItem, int licenceNumber)
        {
            // Update.
            if (originalItem != null &&
                new RecordDataComparer(ClubMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                // UpdateAsync is not an async method. The comparison and stamping run
                // synchronously on the calling thread, and the task returned is IOrm's own.
                if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Insert or update a Club.</summary>
        public static bool InsertOrUpdate(this Club item, IOrm orm)
            => InsertOrUpdate(item, orm, null, 0);

        /// <summary>Insert or update a Club.</summary>
        public static Task<bool> InsertOrUpdateAsync(this Club item, IOrm orm)
            => InsertOrUpdateAsync(item, orm, null, 0);

        /// <summary>Insert or update a Club.</summary>
        public static bool InsertOrUpdate(this Club item, IOrm orm, int licenceNumber)
            => InsertOrUpdate(item, orm, null, licenceNumber);

        /// <summary>Insert or update a Club.</summary>
        public static Task<bool> InsertOrUpdateAsync(this Club item, IOrm orm, int licenceNumber)
            => InsertOrUpdateAsync(item, orm, null, licenceNumber);

        /// <summary>Insert or update a Club.</summary>
        public static bool InsertOrUpdate(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => InsertOrUpdate(item, orm, fieldIndexes, 0);

        /// <summary>Insert or update a Club.</summary>
        public static Task<bool> InsertOrUpdateAsync(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes)
            => InsertOrUpdateAsync(item, orm, fieldIndexes, 0);

        /// <summary>Insert or update a Club.</summary>
        public static bool InsertOrUpdate(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            int licenceNumber)
        {
            // Unlike Update, no comparison is made here. The timestamp is refreshed on every call,
            // so an unchanged item still gets a new UpdateDateTimeUtc when it is written.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Insert or update a Club.</summary>
        public static Task<bool> InsertOrUpdateAsync(this Club item, IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Delete a Club.</summary>
        public static bool Delete(this Club item, IOrm orm, bool mustSucceed)
        {
            // The item's RecordData is passed as it is, and mustSucceed is forwarded unchanged.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>Delete a Club.</summary>
        public static Task<bool> DeleteAsync(this Club item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>Delete a Club by key.</summary>
        public static bool Delete(IOrm orm, int clubId, bool mustSucceed)
        {
            // The fresh Club carries only the requested key. Its other fields keep whatever Club's
            // constructor gives, so no read is done before the delete.
            var oItem = new Club();
            oItem.SetKey(clubId);
            return oItem.Delete(orm, mustSucceed);
        }

        /// <summary>Delete a Club by key.</summary>
        public static Task<bool> DeleteAsync(IOrm orm, int clubId, bool mustSucceed)
        {
            var oItem = new Club();
            oItem.SetKey(clubId);
            return oItem.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>Set a Club key.</summary>
        public static void SetKey(this Club item, int clubId)
        {
            // The key is the single int ClubId. Find and delete by key both set it through this
            // method.
            item.ClubId = clubId;
        }

        /// <summary>Get a Club key.</summary>
        public static void GetKey(this Club item, out int clubId)
        {
            clubId = item.ClubId;
        }

        #endregion

        #region Multiple-item methods

        /// <summary>Find all Clubs.</summary>
        public static Club[] FindAll(IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes = null,
            string sqlCondition = null, IEnumerable<ClubFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // With the defaults, FindAll(orm) passes null fields, no condition and no ordering, a
            // topLimitCount of -1 and distinct false to IOrm.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>Find all Clubs.</summary>
        public static Task<Club[]> FindAllAsync(IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<ClubFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // This async overload has no default values, so callers must pass all five arguments.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>Find all Clubs.</summary>
        public static Club[] FindAll(IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<ClubFieldIndex> orderByFieldIndexes, int topLimitCount,
            bool distinct)
        {
            // IOrm reads the raw records against the Club invariant metadata, and Club.Create
            // wraps each RecordData as a Club.
            var oItems = orm.ReadAll(ClubMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)
                .ConvertAll(Club.Create);
            return oItems;
        }

        /// <summary>Find all Clubs.</summary>
        public static async Task<Club[]> FindAllAsync(IOrm orm, IEnumerable<ClubFieldIndex> fieldIndexes,
            string sqlCondition, IEnumerable<ClubFieldIndex> orderByFieldIndexes, int topLimitCount,
            bool distinct)
        {
            // The await is in parentheses so that ConvertAll runs on the finished array and not on
            // the task.
            var oItems = (await orm.ReadAllAsync(ClubMetadata.Invariant,
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition,
                orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct))
                .ConvertAll(Club.Create);
            return oItems;
        }

        /// <summary>Insert all Clubs.</summary>
        public static int InsertAll(IOrm orm, IList<Club> items)
            => InsertAll(orm, items, null);

        /// <summary>Insert all Clubs.</summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<Club> items)
            => InsertAllAsync(orm, items, null);

        /// <summary>Insert all Clubs.</summary>
        public static int InsertAll(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            // Items are turned into their RecordData objects in list order, and the int returned
            // is IOrm's result.
            return orm.InsertAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Insert all Clubs.</summary>
        public static Task<int> InsertAllAsync(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Update all Clubs.</summary>
        public static int UpdateAll(IOrm orm, IList<Club> items)
            => UpdateAll(orm, items, null);

        /// <summary>Update all Clubs.</summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Club> items)
            => UpdateAllAsync(orm, items, null);

        /// <summary>Update all Clubs.</summary>
        public static int UpdateAll(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Update all Clubs.</summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Insert or update all Clubs.</summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Club> items)
            => InsertOrUpdateAll(orm, items, null);

        /// <summary>Insert or update all Clubs.</summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Club> items)
            => InsertOrUpdateAllAsync(orm, items, null);

        /// <summary>Insert or update all Clubs.</summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Insert or update all Clubs.</summary>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Club> items, IEnumerable<ClubFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData),
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Delete all Clubs.</summary>
        public static int DeleteAll(IOrm orm, IList<Club> items)
        {
            // As with the single delete, each item's RecordData is handed over as it is, with no
            // field filter.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>Delete all Clubs.</summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<Club> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        #endregion

        #region Private methods and properties

        // Helper methods.
        private static int CastFieldIndexToInt(ClubFieldIndex index) => (int)index;
        /// <summary>
        /// These are method groups for ConvertAll and NullableConvertAll. The enum cast above
        /// yields the field position that IOrm and the metadata use.
        /// </summary>
        private static RecordData GetRecordData(Club item) => item.RecordData;

        #endregion

    }

    #endregion

}
