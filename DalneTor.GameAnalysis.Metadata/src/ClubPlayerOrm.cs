/*
 * Extension and static helpers that read and write ClubPlayer records through an IOrm, keyed by
 * club id and player id. Each entity method unwraps the item's RecordData, turns any
 * ClubPlayerFieldIndex list into ints through NullableConvertAll with CastFieldIndexToInt, and
 * hands both to the matching IOrm call. Every operation has a synchronous and a Task-returning
 * twin with the same steps. The shorter overloads forward to the longest one with a null field
 * list and licence number 0. Single-item writes stamp the UTC update time, plus the updating
 * licence number when it is positive, before the ORM call; Update stamps only when an original
 * copy differs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class ClubPlayerOrm
    {
        #region FindItem

        /// <summary>
        /// Passes null as the field list to the full Find.
        /// </summary>
        public static bool Find(this ClubPlayer item, IOrm orm, int clubId, int playerId,
                                bool mustBeFound)
        {
            return Find(item, orm, clubId, playerId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this ClubPlayer item, IOrm orm, int clubId, int playerId,
                                           bool mustBeFound)
        {
            return FindAsync(item, orm, clubId, playerId, mustBeFound, null);
        }

        /// <summary>
        /// Moves the item onto the requested key, then loads it. On success the item keeps the new
        /// key and the loaded values. On failure the previous key is put back: an item keyed (3, 5)
        /// asked for (10, 20) that is not found ends up keyed (3, 5) again. Whether a miss with
        /// mustBeFound set throws or returns false is decided inside IOrm.Select.
        /// </summary>
        public static bool Find(this ClubPlayer item, IOrm orm, int clubId, int playerId,
                                bool mustBeFound, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            // Saved first so the key can be restored if the select finds nothing.
            GetKey(item, out var keyClubId, out var keyPlayerId);
            SetKey(item, clubId, playerId);

            // Select works from the key now held in RecordData, so SetKey must run before it.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;  //--->
            }

            SetKey(item, keyClubId, keyPlayerId);
            return false;
        }

        /// <summary>
        /// Same steps as Find, with the select awaited. The old key is restored only after the
        /// awaited lookup returns false.
        /// </summary>
        public static async Task<bool> FindAsync(this ClubPlayer item, IOrm orm, int clubId, int playerId,
                                                 bool mustBeFound, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            GetKey(item, out var keyClubId, out var keyPlayerId);
            SetKey(item, clubId, playerId);

            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;  //--->
            }

            SetKey(item, keyClubId, keyPlayerId);
            return false;
        }

        public static bool Select(this ClubPlayer item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this ClubPlayer item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The literal "ClubPlayer" is passed unchanged along with the record data and the
        /// converted field list.
        /// </summary>
        public static bool Select(this ClubPlayer item, IOrm orm, bool mustBeFound,
                                  IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "ClubPlayer", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this ClubPlayer item, IOrm orm, bool mustBeFound,
                                             IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "ClubPlayer", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region AddNewItem

        public static void AddNew(this ClubPlayer item, IOrm orm)
        {
            AddNew(item, orm, null, 0);
        }

        public static Task AddNewAsync(this ClubPlayer item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        public static void AddNew(this ClubPlayer item, IOrm orm, int licenceNumber)
        {
            AddNew(item, orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this ClubPlayer item, IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        public static void AddNew(this ClubPlayer item, IOrm orm,
                                  IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this ClubPlayer item, IOrm orm,
                                       IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Core insert. It writes the audit fields onto the caller's item itself before inserting,
        /// so the object reflects the values sent to the ORM.
        /// </summary>
        public static void AddNew(this ClubPlayer item, IOrm orm,
                                  IEnumerable<ClubPlayerFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Zero or a negative value keeps the item's existing licence number: 0 leaves it as it
            // is, while 7 sets it to 7. The convenience overloads always pass 0.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            // Taken at call time in UTC, overwriting any value the caller set.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Stamps before the await, so the item's audit fields are already changed even if the
        /// insert later fails.
        /// </summary>
        public static async Task AddNewAsync(this ClubPlayer item, IOrm orm,
                                             IEnumerable<ClubPlayerFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region UpdateItem

        /// <summary>
        /// With no original item, the core Update never restamps the audit fields.
        /// </summary>
        public static bool Update(this ClubPlayer item, IOrm orm)
        {
            return Update(item, orm, null, null, 0);
        }

        public static Task<bool> UpdateAsync(this ClubPlayer item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        public static bool Update(this ClubPlayer item, IOrm orm,
                                  IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        public static Task<bool> UpdateAsync(this ClubPlayer item, IOrm orm,
                                             IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// This overload enables audit stamping, comparing against originalItem with null passed as
        /// the field list.
        /// </summary>
        public static bool Update(this ClubPlayer item, IOrm orm,
                                  ClubPlayer originalItem, int licenceNumber)
        {
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this ClubPlayer item, IOrm orm,
                                             ClubPlayer originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Core update. The audit fields change only when an original copy is supplied and differs
        /// from the item over the compared fields. With no original, the record is written with
        /// whatever audit values it already holds. The same converted field list drives both the
        /// comparison and the update.
        /// </summary>
        public static bool Update(this ClubPlayer item, IOrm orm,
                                  IEnumerable<ClubPlayerFieldIndex> fieldIndexes,
                                  ClubPlayer originalItem, int licenceNumber)
        {
            // The comparer is built from the table's invariant metadata and the optional field
            // list, and any nonzero result counts as a change. For example, an item equal to its
            // original gives 0, so neither the licence number nor the time is touched even when
            // licenceNumber is 7.
            if ((originalItem != null) &&
                (new RecordDataComparer(ClubPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))
                                  .Compare(item.RecordData, originalItem.RecordData) != 0))
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // Called whether or not anything changed; the bool comes straight from IOrm.Update.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Not async: the stamping runs synchronously and the ORM task is returned directly, so an
        /// exception during stamping surfaces at the call rather than inside the task.
        /// </summary>
        public static  Task<bool> UpdateAsync(this ClubPlayer item, IOrm orm,
                                              IEnumerable<ClubPlayerFieldIndex> fieldIndexes,
                                              ClubPlayer originalItem, int licenceNumber)
        {
            if ((originalItem != null) &&
                (new RecordDataComparer(ClubPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))
                                  .Compare(item.RecordData, originalItem.RecordData) != 0))
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateItem

        /// <summary>
        /// Forwards with licence 0, so only the update time is stamped.
        /// </summary>
        public static bool InsertOrUpdate(this ClubPlayer item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this ClubPlayer item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        public static bool InsertOrUpdate(this ClubPlayer item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this ClubPlayer item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }
        
        public static bool InsertOrUpdate(this ClubPlayer item, IOrm orm,
                                          IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }
        
        public static Task<bool> InsertOrUpdateAsync(this ClubPlayer item, IOrm orm,
                                                     IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Unlike Update, stamps the time on every call with no comparison, then leaves
        /// IOrm.InsertOrUpdate to choose between insert and update.
        /// </summary>
        public static bool InsertOrUpdate(this ClubPlayer item, IOrm orm,
                                          IEnumerable<ClubPlayerFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Stamps synchronously, then returns the ORM task without awaiting it.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this ClubPlayer item, IOrm orm,
                                                     IEnumerable<ClubPlayerFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region DeleteItem

        /// <summary>
        /// Passes the item's record data as it is; no audit fields are stamped before deletion.
        /// </summary>
        public static bool Delete(this ClubPlayer item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this ClubPlayer item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a fresh ClubPlayer carrying only the key, so callers can delete without loading
        /// the record first.
        /// </summary>
        public static bool Delete(IOrm orm, int clubId, int playerId, bool mustSucceed)
        {
            var item = new ClubPlayer();
            // Every other field keeps the value a new ClubPlayer starts with.
            SetKey(item, clubId, playerId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int clubId, int playerId, bool mustSucceed)
        {
            var item = new ClubPlayer();
            SetKey(item, clubId, playerId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key

        /// <summary>
        /// Writes both key parts; Find and the static Delete rely on this to aim the ORM call at a
        /// record.
        /// </summary>
        public static void SetKey(this ClubPlayer item, int clubId, int playerId)
        {
            item.ClubId = clubId;
            item.PlayerId = playerId;
        }

        /// <summary>
        /// Counterpart of SetKey, used by Find to save the key it may need to restore.
        /// </summary>
        public static void GetKey(this ClubPlayer item, out int clubId, out int playerId)
        {
            clubId = item.ClubId;
            playerId = item.PlayerId;
        }

        #endregion

        #region FindAllItems

        /// <summary>
        /// Only this synchronous form has optional parameters. A topLimitCount of -1 is the default
        /// passed on, and distinct is fixed to false.
        /// </summary>
        public static ClubPlayer[] FindAll(IOrm orm,
                                           IEnumerable<ClubPlayerFieldIndex> fieldIndexes = null,
                                           string sqlCondition = null,
                                           IEnumerable<ClubPlayerFieldIndex> orderByFieldIndexes = null,
                                           int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<ClubPlayer[]> FindAllAsync(IOrm orm,
                                                      IEnumerable<ClubPlayerFieldIndex> fieldIndexes,
                                                      string sqlCondition,
                                                      IEnumerable<ClubPlayerFieldIndex> orderByFieldIndexes,
                                                      int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads raw records with the table's invariant metadata, converts both field lists to
        /// ints, and wraps each result with ClubPlayer.Create. sqlCondition is passed through as
        /// given.
        /// </summary>
        public static ClubPlayer[] FindAll(IOrm orm,
                                           IEnumerable<ClubPlayerFieldIndex> fieldIndexes,
                                           string sqlCondition,
                                           IEnumerable<ClubPlayerFieldIndex> orderByFieldIndexes,
                                           int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(ClubPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                                    sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                                    topLimitCount, distinct), ClubPlayer.Create);
        }

        public static async Task<ClubPlayer[]> FindAllAsync(IOrm orm,
                                                            IEnumerable<ClubPlayerFieldIndex> fieldIndexes,
                                                            string sqlCondition,
                                                            IEnumerable<ClubPlayerFieldIndex> orderByFieldIndexes,
                                                            int topLimitCount, bool distinct)
        {
            // Awaits the whole read before wrapping the results into ClubPlayer objects.
            return Utilities.ConvertAll(await orm.ReadAllAsync(ClubPlayerMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                                               sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                                               topLimitCount, distinct), ClubPlayer.Create);
        }

        #endregion

        #region InsertAllItems

        public static int InsertAll(IOrm orm, IList<ClubPlayer> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ClubPlayer> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Collects each item's RecordData through GetRecordData and inserts them in one ORM call,
        /// returning IOrm.InsertAll's count. Unlike AddNew, it stamps no audit fields.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region UpdateAllItems

        public static int UpdateAll(IOrm orm, IList<ClubPlayer> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ClubPlayer> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Writes the items as they are, with no original comparison and no timestamp, unlike the
        /// single-item Update.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateAllItems

        public static int InsertOrUpdateAll(IOrm orm, IList<ClubPlayer> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ClubPlayer> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Like the other batch methods, it stamps no update time or licence number, unlike the
        /// single-item InsertOrUpdate.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ClubPlayer> items, IEnumerable<ClubPlayerFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region DeleteAllItems

        /// <summary>
        /// Deletes through each item's record data; no field list applies here.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<ClubPlayer> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<ClubPlayer> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #region PrivateGenericImplementation

        /// <summary>
        /// Method group handed to NullableConvertAll so each enum list can be passed to the ORM as
        /// ints.
        /// </summary>
        private static int CastFieldIndexToInt(ClubPlayerFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter used by the batch methods to unwrap each entity.
        /// </summary>
        private static RecordData GetRecordData(ClubPlayer item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
