using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Extension methods that bind Venue records to an IOrm; every overload funnels into one full
    /// overload per operation, so audit stamping and field-index conversion are decided in one
    /// place per operation.
    /// </summary>
    public static class VenueOrm
    {
        /// <summary>
        /// Finds a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="venueId"></param>
        /// <param name="mustBeFound"></param>
        public static bool Find(this Venue item, IOrm orm, Int32 venueId,
            bool mustBeFound)
        {
            // A null field list is passed on to Select, which hands it to the ORM through
            // NullableConvertAll rather than expanding it here.
            return Find(item, orm, venueId, mustBeFound, null);
        }

        /// <summary>
        /// Finds a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="venueId"></param>
        /// <param name="mustBeFound"></param>
        public static Task<bool> FindAsync(this Venue item, IOrm orm,
            Int32 venueId, bool mustBeFound)
        {
            return FindAsync(item, orm, venueId, mustBeFound, null);
        }

        /// <summary>
        /// Finds a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="venueId"></param>
        /// <param name="mustBeFound"></param>
        /// <param name="fieldIndexes"></param>
        public static bool Find(this Venue item, IOrm orm, Int32 venueId,
            bool mustBeFound, IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // The current key is saved first so a failed lookup leaves the item keyed as it was
            // before the call.
            Int32 savedVenueId;
            item.GetKey(out savedVenueId);

            // Select reads by whatever key is on the item, so the requested id must be set before
            // the call.
            item.SetKey(venueId);
            // With mustBeFound set, the ORM may fail instead of returning false; in that case the
            // key restore below is not reached and the item keeps venueId.
            bool found = item.Select(orm, mustBeFound, fieldIndexes);
            if (found)
                return true;

            // Only the key is restored; any fields the failed select may have touched are left as
            // the ORM left them.
            item.SetKey(savedVenueId);
            return false;
        }

        /// <summary>
        /// Finds a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="venueId"></param>
        /// <param name="mustBeFound"></param>
        /// <param name="fieldIndexes"></param>
        public static async Task<bool> FindAsync(this Venue item, IOrm orm,
            Int32 venueId, bool mustBeFound,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // Same save, set and restore of the key as Find, so a miss leaves the item's key
            // unchanged.
            Int32 savedVenueId;
            item.GetKey(out savedVenueId);

            item.SetKey(venueId);
            // The key swap spans this await, so other code that reads the item during the wait
            // sees venueId, not the saved key.
            bool found = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
            if (found)
                return true;

            item.SetKey(savedVenueId);
            return false;
        }

        /// <summary>
        /// Selects a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustBeFound"></param>
        public static bool Select(this Venue item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustBeFound"></param>
        public static Task<bool> SelectAsync(this Venue item, IOrm orm,
            bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustBeFound"></param>
        /// <param name="fieldIndexes"></param>
        public static bool Select(this Venue item, IOrm orm, bool mustBeFound,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // The item's own RecordData is passed, so selected values are written into this Venue
            // and not into a new object.
            return orm.Select(item.RecordData, mustBeFound,
                "Venue",
                Utilities.NullableConvertAll(fieldIndexes,
                    CastFieldIndexToInt));
        }

        /// <summary>
        /// Selects a specific Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustBeFound"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<bool> SelectAsync(this Venue item, IOrm orm,
            bool mustBeFound, IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound,
                "Venue",
                Utilities.NullableConvertAll(fieldIndexes,
                    CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static void AddNew(this Venue item, IOrm orm)
        {
            // A licence number of 0 means no stamp is set, because the full overload only assigns
            // it when it is above zero.
            AddNew(item, orm, null, 0);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static Task AddNewAsync(this Venue item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        public static void AddNew(this Venue item, IOrm orm, Int32 licenceNumber)
        {
            AddNew(item, orm, null, licenceNumber);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        public static Task AddNewAsync(this Venue item, IOrm orm,
            Int32 licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static void AddNew(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static Task AddNewAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        /// <param name="fieldIndexes"></param>
        public static void AddNew(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Int32 licenceNumber)
        {
            // Zero or negative licence numbers leave UpdateLicenceNumber as it already was on the
            // item.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            // The UTC timestamp is set on every insert, before the write, so the stored row
            // carries the insert time.
            item.UpdateDateTimeUtc = System.DateTime.UtcNow;
            orm.Insert(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        /// <param name="fieldIndexes"></param>
        public static async Task AddNewAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Int32 licenceNumber)
        {
            // Same stamping rules as the synchronous AddNew: the licence only when positive, the
            // time always.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = System.DateTime.UtcNow;
            await orm.InsertAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static bool Update(this Venue item, IOrm orm)
        {
            // With no original item to compare, the full overload skips audit stamping and writes
            // the record as it is.
            return Update(item, orm, null, null, 0);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static Task<bool> UpdateAsync(this Venue item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static bool Update(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<bool> UpdateAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="originalItem"></param>
        /// <param name="licenceNumber"></param>
        public static bool Update(this Venue item, IOrm orm,
            Venue originalItem,
            Int32 licenceNumber)
        {
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="originalItem"></param>
        /// <param name="licenceNumber"></param>
        public static Task<bool> UpdateAsync(this Venue item, IOrm orm,
            Venue originalItem, Int32 licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="originalItem"></param>
        /// <param name="licenceNumber"></param>
        public static bool Update(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Venue originalItem,
            Int32 licenceNumber)
        {
            // Stamping happens only when an original is given and the compared fields differ; an
            // unchanged record keeps its old audit values, while a null original never stamps.
            if ((null != originalItem) &&
                (0 != new RecordDataComparer(VenueMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes,
                        CastFieldIndexToInt)).
                    Compare(item.RecordData, originalItem.RecordData)))
            {
                // The licence number is applied only together with a detected change and only when
                // positive.
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = System.DateTime.UtcNow;
            }

            // The update is sent whether or not a change was found, so an unchanged record is
            // still written.
            return orm.Update(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="originalItem"></param>
        /// <param name="licenceNumber"></param>
        public static Task<bool> UpdateAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Venue originalItem,
            Int32 licenceNumber)
        {
            // Same change test as Update: compare only the selected fields (all when fieldIndexes
            // is null) and stamp only on a difference.
            if ((null != originalItem) &&
                (0 != new RecordDataComparer(VenueMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes,
                        CastFieldIndexToInt)).
                    Compare(item.RecordData, originalItem.RecordData)))
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = System.DateTime.UtcNow;
            }

            // The task comes straight from the ORM, so anything it throws surfaces when the caller
            // awaits.
            return orm.UpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static bool InsertOrUpdate(this Venue item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null, 0);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        public static Task<bool> InsertOrUpdateAsync(this Venue item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        public static bool InsertOrUpdate(this Venue item, IOrm orm,
            Int32 licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        public static Task<bool> InsertOrUpdateAsync(this Venue item, IOrm orm,
            Int32 licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static bool InsertOrUpdate(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<bool> InsertOrUpdateAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        /// <param name="fieldIndexes"></param>
        public static bool InsertOrUpdate(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Int32 licenceNumber)
        {
            // Unlike Update, there is no change test here: every insert-or-update refreshes the
            // timestamp.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = System.DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Inserts or updates the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="licenceNumber"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<bool> InsertOrUpdateAsync(this Venue item, IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, Int32 licenceNumber)
        {
            // Stamps are applied before the ORM call starts, so the item is changed even if the
            // returned task later fails.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = System.DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustSucceed"></param>
        public static bool Delete(this Venue item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orm"></param>
        /// <param name="mustSucceed"></param>
        public static Task<bool> DeleteAsync(this Venue item, IOrm orm,
            bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="venueId">- Identity</param>
        /// <param name="mustSucceed"></param>
        public static bool Delete(IOrm orm, Int32 venueId, bool mustSucceed)
        {
            // A new Venue is created that carries only the key, because the delete needs just the
            // identity field set.
            Venue item = new Venue();
            item.SetKey(venueId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Deletes the Venue using the provided ORM instance.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="venueId">- Identity</param>
        /// <param name="mustSucceed"></param>
        public static Task<bool> DeleteAsync(IOrm orm, Int32 venueId,
            bool mustSucceed)
        {
            Venue item = new Venue();
            item.SetKey(venueId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Sets the field or fields that form the key for the
        /// Venue.
        /// This is used for key based lookup operations on the data store.
        /// </summary>
        /// <param name="item"></param>
        public static void SetKey(this Venue item, Int32 venueId)
        {
            item.VenueId = venueId;
        }

        /// <summary>
        /// Gets the field or fields that form the key for the
        /// Venue.
        /// This can be used to identify the Venue based on the
        /// data store key type and key field values.
        /// </summary>
        /// <param name="item"></param>
        public static void GetKey(this Venue item, out Int32 venueId)
        {
            venueId = item.VenueId;
        }

        /// <summary>
        /// Finds a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="sqlCondition">- e.g. "columnName = 1" etc.</param>
        /// <param name="orderByFieldIndexes"></param>
        /// <param name="topLimitCount"></param>
        public static Venue[] FindAll(IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes = null, string sqlCondition = null,
            IEnumerable<VenueFieldIndex> orderByFieldIndexes = null,
            Int32 topLimitCount = -1)
        {
            // Forwards with distinct set to false.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes,
                topLimitCount, false);
        }

        /// <summary>
        /// Finds a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="sqlCondition">- e.g. "columnName = 1" etc.</param>
        /// <param name="orderByFieldIndexes"></param>
        /// <param name="topLimitCount"></param>
        public static Task<Venue[]> FindAllAsync(IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<VenueFieldIndex> orderByFieldIndexes,
            Int32 topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition,
                orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Finds a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="sqlCondition">- e.g. "columnName = 1" etc.</param>
        /// <param name="orderByFieldIndexes"></param>
        /// <param name="topLimitCount"></param>
        /// <param name="distinct"></param>
        public static Venue[] FindAll(IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<VenueFieldIndex> orderByFieldIndexes, Int32 topLimitCount,
            bool distinct)
        {
            // sqlCondition goes to the ORM as raw SQL text; the rows that come back are wrapped in
            // Venue objects through Venue.Create, without copying.
            return Utilities.ConvertAll(orm.ReadAll(VenueMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes,
                    CastFieldIndexToInt), topLimitCount, distinct),
                Venue.Create);
        }

        /// <summary>
        /// Finds a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="fieldIndexes"></param>
        /// <param name="sqlCondition">- e.g. "columnName = 1" etc.</param>
        /// <param name="orderByFieldIndexes"></param>
        /// <param name="topLimitCount"></param>
        /// <param name="distinct"></param>
        public static async Task<Venue[]> FindAllAsync(IOrm orm,
            IEnumerable<VenueFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<VenueFieldIndex> orderByFieldIndexes,
            Int32 topLimitCount, bool distinct)
        {
            // Same as FindAll, with the read awaited before the rows are wrapped.
            return Utilities.ConvertAll(await orm.ReadAllAsync(
                VenueMetadata.Invariant,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes,
                    CastFieldIndexToInt), topLimitCount, distinct),
                Venue.Create);
        }

        /// <summary>
        /// Insert a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Int32 InsertAll(IOrm orm, IList<Venue> items)
        {
            return InsertAll(orm, items, null);
        }

        /// <summary>
        /// Insert a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Task<Int32> InsertAllAsync(IOrm orm, IList<Venue> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Int32 InsertAll(IOrm orm, IList<Venue> items,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // Batch inserts do no audit stamping; each item's RecordData is written with whatever
            // update fields it already holds.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<Int32> InsertAllAsync(IOrm orm, IList<Venue> items,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Int32 UpdateAll(IOrm orm, IList<Venue> items)
        {
            return UpdateAll(orm, items, null);
        }

        /// <summary>
        /// Update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<Venue> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Int32 UpdateAll(IOrm orm, IList<Venue> items,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // Batch updates also skip the change test and stamping that the single-item Update
            // does.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<Int32> UpdateAllAsync(IOrm orm, IList<Venue> items,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert or update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<Venue> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>
        /// Insert or update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm,
            IList<Venue> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Insert or update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Int32 InsertOrUpdateAll(IOrm orm, IList<Venue> items,
            IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            // No timestamp is set here, unlike the single-item InsertOrUpdate.
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Insert or update a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        /// <param name="fieldIndexes"></param>
        public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm,
            IList<Venue> items, IEnumerable<VenueFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
                Utilities.ConvertAll(items, GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Int32 DeleteAll(IOrm orm, IList<Venue> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Delete a collection of Venues.
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="items"></param>
        public static Task<Int32> DeleteAllAsync(IOrm orm, IList<Venue> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// The conversion depends on VenueFieldIndex values being the record's field positions.
        /// </summary>
        private static Int32 CastFieldIndexToInt(VenueFieldIndex index)
        {
            return (Int32) index;
        }

        private static RecordData GetRecordData(Venue item)
        {
            return item.RecordData;
        }
    }
}
