using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Extension and static helpers that link MatchPlayerPosition items to IOrm. Every call passes
    /// the item's RecordData, and the ones that write stamp the update fields first.
    /// </summary>
    public static class MatchPlayerPositionOrm
    {
        #region Find

        /// <summary>
        /// Select an exact match on the full primary key.
        /// Will preserve the original primary key if none-was-found
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static bool Find(this MatchPlayerPosition item, IOrm orm,
            int matchId, int clubId, int playerId, int positionId, bool mustBeFound)
        {
            return item.Find(orm, matchId, clubId, playerId, positionId, mustBeFound, null);
        }
        /// <summary>
        /// Select an exact match on the full primary key.
        /// Will preserve the original primary key if none-was-found
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static Task<bool> FindAsync(this MatchPlayerPosition item, IOrm orm,
            int matchId, int clubId, int playerId, int positionId, bool mustBeFound)
        {
            return item.FindAsync(orm, matchId, clubId, playerId, positionId, mustBeFound, null);
        }
        /// <summary>
        /// Select an exact match on the full primary key.
        /// Will preserve the original primary key if none-was-found
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static bool Find(this MatchPlayerPosition item, IOrm orm,
            int matchId, int clubId, int playerId, int positionId, bool mustBeFound, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // The four key values are read out before the key is overwritten, so that a miss can
            // put them back. Select replaces the item's key with the requested one, and without
            // this copy a failed lookup would leave the item pointing at a record that does not
            // exist.
            int savedMatchId, savedClubId, savedPlayerId, savedPositionId;
            item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId, out savedPositionId);
            item.SetKey(matchId, clubId, playerId, positionId);

            // When mustBeFound is true a miss throws inside Select, so the restore below is
            // skipped and the item keeps the requested key, not the saved one. The restore only
            // runs on a plain false result.
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Only the key is put back. Whatever Select wrote into the other fields before
            // reporting a miss is not undone here.
            item.SetKey(savedMatchId, savedClubId, savedPlayerId, savedPositionId); // preserve original primary key if none-was-found
            return false;
        }
        /// <summary>
        /// Select an exact match on the full primary key.
        /// Will preserve the original primary key if none-was-found
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static async Task<bool> FindAsync(this MatchPlayerPosition item, IOrm orm,
            int matchId, int clubId, int playerId, int positionId, bool mustBeFound, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // This is the async twin of Find, with the same rule: copy the key first so it can be
            // restored if nothing is found.
            int savedMatchId, savedClubId, savedPlayerId, savedPositionId;
            item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId, out savedPositionId);
            item.SetKey(matchId, clubId, playerId, positionId);

            // An exception from SelectAsync, including the mustBeFound case, skips the restore,
            // and the item is left holding the requested key.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // Only the four key fields are restored; the other fields are left as SelectAsync left
            // them.
            item.SetKey(savedMatchId, savedClubId, savedPlayerId, savedPositionId); // preserve original primary key if none-was-found
            return false;
        }

        #endregion

        #region CRUD
        #region Select

        /// <summary>
        /// Read all fields in this item's table at its current primary key value
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static bool Select(this MatchPlayerPosition item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }
        /// <summary>
        /// Read all fields in this item's table at its current primary key value
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static Task<bool> SelectAsync(this MatchPlayerPosition item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }
        /// <summary>
        /// Read all fields in this item's table at its current primary key value
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static bool Select(this MatchPlayerPosition item, IOrm orm, bool mustBeFound, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // A null fieldIndexes is passed through to the ORM as null, which the FindAll docs
            // describe as "all fields". A non-null list limits the read to those fields.
            if (orm.Select(item.RecordData, mustBeFound, "MatchPlayerPosition", Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt))))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Read all fields in this item's table at its current primary key value
        /// </summary>
        /// <returns>True if found</returns>
        /// <exception cref="InvalidOperationException">Thrown if not found and mustBeFound is true</exception>
        public static Task<bool> SelectAsync(this MatchPlayerPosition item, IOrm orm, bool mustBeFound, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            //the original item data will not be preserved
            return orm.SelectAsync(item.RecordData, mustBeFound, "MatchPlayerPosition", Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region Insert

        /// <summary>
        /// Add item's table at its current primary key value; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static void AddNew(this MatchPlayerPosition item, IOrm orm)
        {
            item.AddNew(orm, null, 0);
        }
        /// <summary>
        /// Add item's table at its current primary key value; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static Task AddNewAsync(this MatchPlayerPosition item, IOrm orm)
        {
            return item.AddNewAsync(orm, null, 0);
        }
        /// <summary>
        /// Add item's table at its current primary key value; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <param name="licenceNumber">A non-zero value will be used to set the item's UpdateLicenceNumber</param>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static void AddNew(this MatchPlayerPosition item, IOrm orm, int licenceNumber)
        {
            item.AddNew(orm, null, licenceNumber);
        }
        /// <summary>
        /// Add item's table at its current primary key value
        /// </summary>
        /// <param name="licenceNumber">A non-zero value will be used to set the item's UpdateLicenceNumber</param>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static Task AddNewAsync(this MatchPlayerPosition item, IOrm orm, int licenceNumber)
        {
            return item.AddNewAsync(orm, null, licenceNumber);
        }
        /// <summary>
        /// Add item's table at its current primary key value; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static void AddNew(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            item.AddNew(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Add item's table at its current primary key value; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static Task AddNewAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            return item.AddNewAsync(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Add item's table at its current primary key value
        /// </summary>
        /// <param name="licenceNumber">A non-zero value will be used to set the item's UpdateLicenceNumber</param>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static void AddNew(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Zero, the default passed by the shorter overloads, and negative numbers leave
            // UpdateLicenceNumber as the caller set it.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }
            // Every insert gets the current UTC time, overwriting any time the caller had put on
            // the item.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }
        /// <summary>
        /// Add item's table at its current primary key value
        /// </summary>
        /// <param name="licenceNumber">A non-zero value will be used to set the item's UpdateLicenceNumber</param>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown</exception>
        public static async Task AddNewAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Only a positive licence number is copied onto the item. 0 keeps the item's own
            // value.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }
            // The time is set before the insert is awaited, so it stays on the item if the insert
            // throws.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region Update

        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static bool Update(this MatchPlayerPosition item, IOrm orm)
        {
            return item.Update(orm, null, null, 0);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static Task<bool> UpdateAsync(this MatchPlayerPosition item, IOrm orm)
        {
            return item.UpdateAsync(orm, null, null, 0);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static bool Update(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            return item.Update(orm, fieldIndexes, null, 0);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static Task<bool> UpdateAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            return item.UpdateAsync(orm, fieldIndexes, null, 0);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="originalItem">If non-null the item's UpdateDateTimeUtc may be updated with the current UTC time and its licence number is updated with the licenceNumber specified</param>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber if originalItem is non-null and has a difference from the current item</param>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static bool Update(this MatchPlayerPosition item, IOrm orm, MatchPlayerPosition originalItem, int licenceNumber)
        {
            return item.Update(orm, null, originalItem, licenceNumber);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="originalItem">If non-null the item's UpdateDateTimeUtc may be updated with the current UTC time and its licence number is updated with the licenceNumber specified</param>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber if originalItem is non-null and has a difference from the current item</param>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static Task<bool> UpdateAsync(this MatchPlayerPosition item, IOrm orm, MatchPlayerPosition originalItem, int licenceNumber)
        {
            return item.UpdateAsync(orm, null, originalItem, licenceNumber);
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="originalItem">If non-null the item's UpdateDateTimeUtc may be updated with the current UTC time and its licence number is updated with the licenceNumber specified</param>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber if originalItem is non-null and has a difference from the current item</param>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static bool Update(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, MatchPlayerPosition originalItem, int licenceNumber)
        {
            // A null originalItem means no change check is done at all. In that case the update
            // stamp and licence number are written exactly as they already stand on the item.
            if (originalItem != null)
            {
                // The comparer uses the same field subset as the update. A change in a field
                // outside fieldIndexes therefore does not count as a difference and does not
                // refresh the stamp.
                RecordDataComparer recordComparer = new RecordDataComparer(MatchPlayerPositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
                // The stamp is touched only when the compared fields differ. If an unchanged item
                // is written back, its recorded update time and licence stay as they were.
                if (recordComparer.Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    // Zero or a negative licence number keeps the item's current
                    // UpdateLicenceNumber. Only a positive value replaces it.
                    if (licenceNumber > 0)
                    {
                        item.UpdateLicenceNumber = licenceNumber;
                    }
                    // The time is set on the item before the write, so a failed or missed update
                    // still leaves the new time on the caller's object.
                    item.UpdateDateTimeUtc = DateTime.UtcNow;
                }
            }

            // The method returns false when the ORM finds no row at the current key. It does not
            // insert in that case.
            if (orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt))))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="originalItem">If non-null the item's UpdateDateTimeUtc may be updated with the current UTC time and its licence number is updated with the licenceNumber specified</param>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber if originalItem is non-null and has a difference from the current item</param>
        /// <returns>True if a matching record was found</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Update</exception>
        public static Task<bool> UpdateAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, MatchPlayerPosition originalItem, int licenceNumber)
        {
            //the original item data will not be preserved
            if (originalItem != null)
            {
                // The async path uses the same rule as Update: only fields inside fieldIndexes
                // count when deciding whether the item changed.
                RecordDataComparer recordComparer = new RecordDataComparer(MatchPlayerPositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
                // Equal records skip the stamp, so a no-op save keeps the old update time and
                // licence.
                if (recordComparer.Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    if (licenceNumber > 0)
                    {
                        item.UpdateLicenceNumber = licenceNumber;
                    }
                    item.UpdateDateTimeUtc = DateTime.UtcNow;
                }
            }
            
            // The stamp changes above happen synchronously, before the returned task runs. They
            // stay on the item even if the task later faults.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region InsertOrUpdate

        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static bool InsertOrUpdate(this MatchPlayerPosition item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null, 0);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static Task<bool> InsertOrUpdateAsync(this MatchPlayerPosition item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null, 0);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber</param>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static bool InsertOrUpdate(this MatchPlayerPosition item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdate(orm, null, licenceNumber);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber</param>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static Task<bool> InsertOrUpdateAsync(this MatchPlayerPosition item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdateAsync(orm, null, licenceNumber);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static bool InsertOrUpdate(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdate(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key; will modify item's UpdateDateTimeUtc with the current UTC time.
        /// </summary>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static Task<bool> InsertOrUpdateAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdateAsync(orm, fieldIndexes, 0);
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber</param>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static bool InsertOrUpdate(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Unlike Update, this method always stamps the item, whether or not anything changed
            // and whether the row ends up inserted or updated.
            if (licenceNumber > 0)
            {
                item.UpdateLicenceNumber = licenceNumber;
            }
            // The time is set before the call, so it remains on the item even if the write throws.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            if (orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt))))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Insert the item's table at its current primary key value or Update all fields in this item's table to its current values at its current primary key
        /// </summary>
        /// <param name="licenceNumber">A non-zero value is used to set the item's UpdateLicenceNumber</param>
        /// <returns>True if record was updated</returns>
        /// <exception cref="InvalidOperationException">Thrown if LicenceNumber is unknown on Insert or Update</exception>
        public static Task<bool> InsertOrUpdateAsync(this MatchPlayerPosition item, IOrm orm, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, int licenceNumber)
        {
            //the original item data will not be preserved
            if (licenceNumber > 0)
            {
                // Only a positive licence number replaces the stored one. With 0 the item keeps
                // its current value.
                item.UpdateLicenceNumber = licenceNumber;
            }
            // The stamp is applied before the task starts, so it stays on the item if the task
            // fails.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete all fields in this item's table at the given ID
        /// </summary>
        /// <returns>True if successful</returns>
        /// <exception cref="InvalidOperationException">Thrown if not successful and mustSucceed is true</exception>
        public static bool Delete(this MatchPlayerPosition item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Delete all fields in this item's table at the given ID
        /// </summary>
        /// <returns>True if successful</returns>
        /// <exception cref="InvalidOperationException">Thrown if not successful and mustSucceed is true</exception>
        public static Task<bool> DeleteAsync(this MatchPlayerPosition item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Delete all fields in this item's table at the given ID
        /// </summary>
        /// <returns>True if successful</returns>
        /// <exception cref="InvalidOperationException">Thrown if not successful and mustSucceed is true</exception>
        public static bool Delete(IOrm orm, int matchId, int clubId, int playerId, int positionId, bool mustSucceed)
        {
            // The temporary item gets only its key set before the delete, which is enough because
            // Delete works from the key of the record.
            MatchPlayerPosition fields = new MatchPlayerPosition();
            fields.SetKey(matchId, clubId, playerId, positionId);

            return fields.Delete(orm, mustSucceed);
        }
        /// <summary>
        /// Delete all fields in this item's table at the given ID
        /// </summary>
        /// <returns>True if successful</returns>
        /// <exception cref="InvalidOperationException">Thrown if not successful and mustSucceed is true</exception>
        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int clubId, int playerId, int positionId, bool mustSucceed)
        {
            // As in Delete, only the key is set on the temporary item before it is handed to
            // DeleteAsync.
            MatchPlayerPosition fields = new MatchPlayerPosition();
            fields.SetKey(matchId, clubId, playerId, positionId);

            return fields.DeleteAsync(orm, mustSucceed);
        }

        #endregion
        #endregion

        #region Primary Key

        /// <summary>
        /// The order matters: these four values map to the four key fields declared in the
        /// metadata, and GetKey returns them in the same order.
        /// </summary>
        public static void SetKey(this MatchPlayerPosition item, int matchId, int clubId, int playerId, int positionId)
        {
            item.MatchId = matchId;
            item.ClubId = clubId;
            item.PlayerId = playerId;
            item.PositionId = positionId;
        }
        /// <summary>
        /// This must stay the exact inverse of SetKey, because Find relies on it to restore a key
        /// after a miss.
        /// </summary>
        public static void GetKey(this MatchPlayerPosition item, out int matchId, out int clubId, out int playerId, out int positionId)
        {
            matchId = item.MatchId;
            clubId = item.ClubId;
            playerId = item.PlayerId;
            positionId = item.PositionId;
        }

        #endregion

        #region FindAll

        /// <summary>
        /// Selects all records in this item's table
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="fieldIndexes">The collection of fields to select; null selects all</param>
        /// <param name="sqlCondition">Null selects everything but you might prefer to select partial data using an SQL condition</param>
        /// <param name="orderByFieldIndexes">The collection of fields to sort by (order is as written left-to-right); Null to use primary key order</param>
        /// <param name="topLimitCount">0 means unlimited; positive selects the requested number of records in the order specified</param>
        /// <returns>Will never be null, but may be empty if no record was found</returns>
        /// <remarks> WARNING: if you do not specify an orderBy list then the returned order may change unexpectedly; the default is to order by the primary key fields</remarks>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static MatchPlayerPosition[] FindAll(IOrm orm,
            IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MatchPlayerPositionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// Selects all records in this item's table
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="fieldIndexes">The collection of fields to select; null selects all</param>
        /// <param name="sqlCondition">Null selects everything but you might prefer to select partial data using an SQL condition</param>
        /// <param name="orderByFieldIndexes">The collection of fields to sort by (order is as written left-to-right); Null to use primary key order</param>
        /// <param name="topLimitCount">0 means unlimited; positive selects the requested number of records in the order specified</param>
        /// <returns>Will never be null, but may be empty if no record was found</returns>
        /// <remarks> WARNING: if you do not specify an orderBy list then the returned order may change unexpectedly; the default is to order by the primary key fields</remarks>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static Task<MatchPlayerPosition[]> FindAllAsync(IOrm orm,
            IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchPlayerPositionFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// Selects all records in this item's table
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="fieldIndexes">The collection of fields to select; null selects all</param>
        /// <param name="sqlCondition">Null selects everything but you might prefer to select partial data using an SQL condition</param>
        /// <param name="orderByFieldIndexes">The collection of fields to sort by (order is as written left-to-right); Null to use primary key order</param>
        /// <param name="topLimitCount">0 means unlimited; positive selects the requested number of records in the order specified</param>
        /// <param name="distinct">Use only distinct records</param>
        /// <returns>Will never be null, but may be empty if no record was found</returns>
        /// <remarks> WARNING: if you do not specify an orderBy list then the returned order may change unexpectedly; the default is to order by the primary key fields</remarks>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static MatchPlayerPosition[] FindAll(IOrm orm,
            IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchPlayerPositionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Both the field list and the order list are turned into plain ints. A null list stays
            // null, and a null order list falls back to primary key order.
            IList<RecordData> recordDataList = orm.ReadAll(
                MatchPlayerPositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct);

            // Each returned RecordData is wrapped in a new item. An empty list from the ORM gives
            // an empty array here.
            return Utilities.ConvertAll(recordDataList, new Func<RecordData, MatchPlayerPosition>(MatchPlayerPosition.Create));
        }
        /// <summary>
        /// Selects all records in this item's table
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="fieldIndexes">The collection of fields to select; null selects all</param>
        /// <param name="sqlCondition">Null selects everything but you might prefer to select partial data using an SQL condition</param>
        /// <param name="orderByFieldIndexes">The collection of fields to sort by (order is as written left-to-right); Null to use primary key order</param>
        /// <param name="topLimitCount">0 means unlimited; positive selects the requested number of records in the order specified</param>
        /// <param name="distinct">Use only distinct records</param>
        /// <returns>Will never be null, but may be empty if no record was found</returns>
        /// <remarks> WARNING: if you do not specify an orderBy list then the returned order may change unexpectedly; the default is to order by the primary key fields</remarks>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static async Task<MatchPlayerPosition[]> FindAllAsync(IOrm orm,
            IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchPlayerPositionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            IList<RecordData> recordDataList = await orm.ReadAllAsync(
                MatchPlayerPositionMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)),
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct);

            // This is the async twin of FindAll: one new item per RecordData that was read.
            return Utilities.ConvertAll(recordDataList, new Func<RecordData, MatchPlayerPosition>(MatchPlayerPosition.Create));
        }

        #endregion

        #region Batches

        #region Insert

        /// <summary>
        /// Batch versions of item.AddNew().  Insert all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually inserted</returns>
        public static int InsertAll(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.InsertAll(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.AddNew().  Insert all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually inserted</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.InsertAllAsync(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.AddNew().  Insert all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually inserted</returns>
        public static int InsertAll(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // Unlike AddNew, the batch insert stamps neither time nor licence number. Items are
            // written with whatever values they already hold.
            return orm.InsertAll(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }
        /// <summary>
        /// Batch versions of item.AddNew().  Insert all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually inserted</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // No time or licence stamping is done here; each item's current values go straight to
            // the ORM.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region Update

        /// <summary>
        /// Batch versions of item.Update().  Update all fields at their current primary key to its current values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually updated</returns>
        public static int UpdateAll(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.UpdateAll(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.Update().  Update all fields at their current primary key to its current values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually updated</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.UpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.Update().  Update all fields at their current primary key to its current values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually updated</returns>
        public static int UpdateAll(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // No change check or stamping happens in the batch form. Items go to the ORM exactly
            // as they are.
            return orm.UpdateAll(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }
        /// <summary>
        /// Batch versions of item.Update().  Update all fields at their current primary key to its current values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually updated</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // The stored update time and licence are whatever each item already carries; nothing
            // is refreshed here.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region InsertOrUpdate

        /// <summary>
        /// Batch versions of item.InsertOrUpdate().  Insert-or-update all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.InsertOrUpdateAll(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.InsertOrUpdate().  Insert-or-update all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return MatchPlayerPositionOrm.InsertOrUpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Batch versions of item.InsertOrUpdate().  Insert-or-update all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // The single-item InsertOrUpdate always stamps the item, but this batch form does not.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }
        /// <summary>
        /// Batch versions of item.InsertOrUpdate().  Insert-or-update all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <exception cref="InvalidOperationException">Thrown if the ORM detects invalid parameter(s)</exception>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchPlayerPosition> items, IEnumerable<MatchPlayerPositionFieldIndex> fieldIndexes)
        {
            // No per-item stamping is done; each record is written with its current update fields.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchPlayerPositionFieldIndex, int>(CastFieldIndexToInt)));
        }

        #endregion

        #region Delete

        /// <summary>
        /// Batch versions of item.Delete.  Deletes all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually deleted</returns>
        public static int DeleteAll(IOrm orm, IList<MatchPlayerPosition> items)
        {
            // Only the key fields of each item matter for deletion. The item objects themselves
            // are not changed.
            return orm.DeleteAll(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)));
        }
        /// <summary>
        /// Batch versions of item.Delete.  Deletes all of the items at their current primary key values
        /// </summary>
        /// <param name="orm">Object used for database read/write commands</param>
        /// <param name="items">May be empty</param>
        /// <returns>The number of items actually deleted</returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<MatchPlayerPosition> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, new Func<MatchPlayerPosition, RecordData>(GetRecordData)));
        }

        #endregion

        #endregion
        #region FieldIndexes

        /// <summary>
        /// Passed to the ORM as a delegate because the ORM works with int field positions rather
        /// than the enum.
        /// </summary>
        private static int CastFieldIndexToInt(MatchPlayerPositionFieldIndex index) { return (int)index; }

        #endregion

        #region RecordData

        /// <summary>
        /// Used to convert item lists into the RecordData lists the batch ORM calls expect.
        /// </summary>
        private static RecordData GetRecordData(MatchPlayerPosition item) { return item.RecordData; }

        #endregion
    }
} // namespace DalneTor.GameAnalysis.Metadata
