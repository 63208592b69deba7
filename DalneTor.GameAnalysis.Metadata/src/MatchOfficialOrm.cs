using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Object-relational mapping extensions to <see cref="DalneTor.GameAnalysis.Metadata.MatchOfficial"/> record using a <see cref="IOrm"/> object.
    /// </summary>
    public static class MatchOfficialOrm
    {
        #region Finder

        /// <summary>Finds the item by reading from source and using current key fields in this item.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <returns>True when found else false.</returns>
        public static bool Find(this MatchOfficial item, IOrm orm, int matchId, int roleId, int officialId, bool mustBeFound)
        {
            // Passing null field indexes means this overload does not limit which fields are read.
            return Find(item, orm, matchId, roleId, officialId, mustBeFound, null);
        }

        /// <summary>Finds the item by reading from source and using current key fields in this item.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <returns>True when found else false.</returns>
        public static Task<bool> FindAsync(this MatchOfficial item, IOrm orm, int matchId, int roleId, int officialId, bool mustBeFound)
        {
            // This is the async counterpart of the overload above, also with no field limit.
            return FindAsync(item, orm, matchId, roleId, officialId, mustBeFound, null);
        }

        /// <summary>Finds the item by reading from source and using current key fields in this item.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <returns>True when found else false.</returns>
        public static bool Find(this MatchOfficial item, IOrm orm, int matchId, int roleId, int officialId, bool mustBeFound, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Save original keys
            int savedMatchId;
            // The item's current keys are captured before they are overwritten, so a miss can put
            // them back.
            int savedRoleId;
            int savedOfficialId;
            // The keys are read through the same helper that restores them later, so all three
            // values are captured together.
            item.GetKey(out savedMatchId, out savedRoleId, out savedOfficialId);

            // Select
            item.SetKey(matchId, roleId, officialId);
            // On a hit the item now holds the requested keys and the selected data, and the saved
            // keys are discarded. If Select throws, which is possible when mustBeFound is true,
            // the requested keys stay on the item.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore original keys and return not found
            item.SetKey(savedMatchId, savedRoleId, savedOfficialId);
            // On a miss the item's keys are restored to what they were before the call. The other
            // fields are left as Select left them.
            return false;
        }

        /// <summary>Finds the item by reading from source and using current key fields in this item.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <returns>True when found else false.</returns>
        public static async Task<bool> FindAsync(this MatchOfficial item, IOrm orm, int matchId, int roleId, int officialId, bool mustBeFound, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Save original keys
            int savedMatchId;
            // This matches the sync Find: the original keys are captured before the lookup changes
            // them.
            int savedRoleId;
            int savedOfficialId;
            // The keys are captured before the first await, so the item is not yet modified if the
            // caller observes it during the lookup.
            item.GetKey(out savedMatchId, out savedRoleId, out savedOfficialId);

            // Select
            item.SetKey(matchId, roleId, officialId);
            // The key is set before the await, so the item holds the requested keys while the read
            // is pending. A throw keeps them, as in the sync version.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            // Restore original keys and return not found
            item.SetKey(savedMatchId, savedRoleId, savedOfficialId);
            // The original keys are restored only on a miss that returned false.
            return false;
        }

        /// <summary>Selects an item from source based on the current primary key fields on this instance.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <returns>True when found else false.</returns>
        /// <remarks>The selected record read from source will completely replace this item leaving no values unselected.</remarks>
        public static bool Select(this MatchOfficial item, IOrm orm, bool mustBeFound)
        {
            // A null field list asks the ORM to read the whole record.
            return Select(item, orm, mustBeFound, null);
        }

        /// <summary>Selects an item from source based on the current primary key fields on this instance.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <returns>True when found else false.</returns>
        /// <remarks>The selected record read from source will completely replace this item leaving no values unselected.</remarks>
        public static Task<bool> SelectAsync(this MatchOfficial item, IOrm orm, bool mustBeFound)
        {
            // This is the async version; null reads every field.
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>Selects an item from source based on the current primary key fields on this instance.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <returns>True when found else false.</returns>
        /// <remarks>The selected record read from source will completely replace this item leaving all unselected fields with their default() values.</remarks>
        public static bool Select(this MatchOfficial item, IOrm orm, bool mustBeFound, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // The select is driven by whatever key fields the item holds at call time. The enum
            // indexes are turned into the int positions that the metadata field array uses. The
            // literal "MatchOfficial" is passed as the record name.
            return orm.Select(item.RecordData, mustBeFound, "MatchOfficial", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Selects an item from source based on the current primary key fields on this instance.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustBeFound">Flag indicating whether to throw an exception when no matching key is found.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <returns>True when found else false.</returns>
        /// <remarks>The selected record read from source will completely replace this item leaving all unselected fields with their default() values.</remarks>
        public static Task<bool> SelectAsync(this MatchOfficial item, IOrm orm, bool mustBeFound, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This mirrors the sync Select. The key is read from the item when the call is made,
            // not when the task finishes.
            return orm.SelectAsync(item.RecordData, mustBeFound, "MatchOfficial", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        #endregion

        #region Writer

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static void AddNew(this MatchOfficial item, IOrm orm)
        {
            // Licence number 0 leaves the item's current UpdateLicenceNumber unchanged, and null
            // writes every field.
            AddNew(item, orm, null, 0);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static Task AddNewAsync(this MatchOfficial item, IOrm orm)
        {
            // This is the async counterpart with the same defaults.
            return AddNewAsync(item, orm, null, 0);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static void AddNew(this MatchOfficial item, IOrm orm, int licenceNumber)
        {
            // Null field indexes means all fields are inserted.
            AddNew(item, orm, null, licenceNumber);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static Task AddNewAsync(this MatchOfficial item, IOrm orm, int licenceNumber)
        {
            // This is the async counterpart; null writes all fields.
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static void AddNew(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Licence number 0 keeps the existing UpdateLicenceNumber value on the item.
            AddNew(item, orm, fieldIndexes, 0);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static Task AddNewAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This is the async counterpart with licence number 0.
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static void AddNew(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Zero and negative licence numbers leave the item's value as it is. The stamping
            // happens on the item before the insert, so the caller sees the new values even if the
            // insert fails.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
            // The time is set on the item even when fieldIndexes leaves out fldUpdateDateTimeUtc.
            // Whether the column is written depends on the field list.
            item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            // A null field list inserts every column, including both update-stamp fields set just
            // above.
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves (inserts) the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <remarks>Use this method when calling code pattern only involves new records. Otherwise, use InsertOrUpdate method.</remarks>
        public static async Task AddNewAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            // The stamping is done before the await, so the item is already changed when the task
            // starts.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
            item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            // This follows the same field-list rules as the sync AddNew.
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static bool Update(this MatchOfficial item, IOrm orm)
        {
            // With no original item, the update runs without comparison or stamping.
            return Update(item, orm, null, null, 0);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static Task<bool> UpdateAsync(this MatchOfficial item, IOrm orm)
        {
            // This is the async counterpart; no original item means no stamping.
            return UpdateAsync(item, orm, null, null, 0);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static bool Update(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // The update stamp fields are not touched because no original item is supplied.
            return Update(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static Task<bool> UpdateAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This is the async counterpart; only the fields listed are written, and nothing is
            // stamped.
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="originalItem">If specified, it will be used to compare against the data to be updated for changes. If no changes were made to the data, the records will not be updated. Specifying the original data is recommended for performance reasons.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static bool Update(this MatchOfficial item, IOrm orm, MatchOfficial originalItem, int licenceNumber)
        {
            // A null field list means the comparison and the write both cover all fields.
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="originalItem">If specified, it will be used to compare against the data to be updated for changes. If no changes were made to the data, the records will not be updated. Specifying the original data is recommended for performance reasons.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static Task<bool> UpdateAsync(this MatchOfficial item, IOrm orm, MatchOfficial originalItem, int licenceNumber)
        {
            // This is the async counterpart of the overload above.
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="originalItem">If specified, it will be used to compare against the data to be updated for changes. If no changes were made to the data, the records will not be updated. Specifying the original data is recommended for performance reasons.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static bool Update(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, MatchOfficial originalItem, int licenceNumber)
        {
            // Check for modifications
            if (originalItem != null && new RecordDataComparer(MatchOfficialMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                // The stamps are set only when an original item is given and differs within the
                // compared fields. The comparison runs before stamping, so the new time never
                // causes a difference by itself. With no original item, nothing is stamped.
                if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
                item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            }
            // The update is issued whether or not a difference was found. The comparison only
            // decides whether the stamp fields change.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Updates the existing data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="originalItem">If specified, it will be used to compare against the data to be updated for changes. If no changes were made to the data, the records will not be updated. Specifying the original data is recommended for performance reasons.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True when success; otherwise false if keys are invalid.</returns>
        public static Task<bool> UpdateAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, MatchOfficial originalItem, int licenceNumber)
        {
            // Check for modifications
            if (originalItem != null && new RecordDataComparer(MatchOfficialMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                // This uses the same rule as the sync Update: the stamps change only when the
                // original differs in the compared fields.
                if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
                item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            }
            // The write is always issued, and the stamping above completes before the task is
            // created.
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        /// <remarks>Assumes all fields are selected.</remarks>
        public static bool InsertOrUpdate(this MatchOfficial item, IOrm orm)
        {
            // Null fields and licence 0: the whole record is written, and only the time is
            // stamped.
            return InsertOrUpdate(item, orm, null, 0);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        /// <remarks>Assumes all fields are selected.</remarks>
        public static Task<bool> InsertOrUpdateAsync(this MatchOfficial item, IOrm orm)
        {
            // This is the async counterpart with the same defaults.
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        /// <remarks>Assumes all fields are selected.</remarks>
        public static bool InsertOrUpdate(this MatchOfficial item, IOrm orm, int licenceNumber)
        {
            // Null field indexes means every column takes part in the insert or update.
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        /// <remarks>Assumes all fields are selected.</remarks>
        public static Task<bool> InsertOrUpdateAsync(this MatchOfficial item, IOrm orm, int licenceNumber)
        {
            // This is the async counterpart; null writes all fields.
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static bool InsertOrUpdate(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Licence 0 leaves UpdateLicenceNumber unchanged.
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This is the async counterpart with licence number 0.
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static bool InsertOrUpdate(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Unlike Update, this stamps unconditionally, with no change detection, so every call
            // moves UpdateDateTimeUtc.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
            // The time is set on the item even when the field list excludes it from the write.
            item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            // Whether a row is inserted or updated is left to the ORM, based on the item's key.
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <param name="licenceNumber">If greater than zero, it will be set as the update licence number if the item record was changed.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static Task<bool> InsertOrUpdateAsync(this MatchOfficial item, IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, int licenceNumber)
        {
            // This uses the same unconditional stamping as the sync version, done before the task
            // is created.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber; // Update only when specified
            item.UpdateDateTimeUtc = DateTime.UtcNow; // Always update date-time regardless if field index(es) have been supplied or not
            // The ORM chooses between insert and update for this key.
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Deletes the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustSucceed">Indicate whether to throw an exception if error occurred.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static bool Delete(this MatchOfficial item, IOrm orm, bool mustSucceed)
        {
            // Only the key fields of the item identify the row to delete. The other fields do not
            // affect which row is removed.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <summary>Deletes the data.</summary>
        /// <param name="item">The data to save.</param>
        /// <param name="orm">The ORM.</param>
        /// <param name="mustSucceed">Indicate whether to throw an exception if error occurred.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static Task<bool> DeleteAsync(this MatchOfficial item, IOrm orm, bool mustSucceed)
        {
            // This is the async counterpart of the delete above.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>Deletes the data based on key(s).</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustSucceed">Indicate whether to throw an exception if error occurred.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static bool Delete(IOrm orm, int matchId, int roleId, int officialId, bool mustSucceed)
        {
            // A fresh record is used so that only the three key values matter. Every other field
            // keeps its default.
            var record = new MatchOfficial();
            record.SetKey(matchId, roleId, officialId);
            // This goes through the same extension method as deleting an existing item.
            return record.Delete(orm, mustSucceed);
        }

        /// <summary>Deletes the data based on key(s).</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        /// <param name="mustSucceed">Indicate whether to throw an exception if error occurred.</param>
        /// <returns>True no error occurred; otherwise false.</returns>
        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int roleId, int officialId, bool mustSucceed)
        {
            // A fresh record carries just the key, as in the sync version.
            var record = new MatchOfficial();
            record.SetKey(matchId, roleId, officialId);
            // The record is created and keyed before the task is returned.
            return record.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key

        /// <summary>Sets the values of the key fields.</summary>
        /// <param name="item">The data item.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        public static void SetKey(this MatchOfficial item, int matchId, int roleId, int officialId)
        {
            // These three properties together form the record key used by Select, Update and
            // Delete.
            item.MatchId = matchId;
            item.RoleId = roleId;
            item.OfficialId = officialId;
        }

        /// <summary>Gets the values of the key fields.</summary>
        /// <param name="item">The data item.</param>
        /// <param name="matchId">The MatchId.</param>
        /// <param name="roleId">The RoleId.</param>
        /// <param name="officialId">The OfficialId.</param>
        public static void GetKey(this MatchOfficial item, out int matchId, out int roleId, out int officialId)
        {
            // This reads back the same three key properties that SetKey assigns.
            matchId = item.MatchId;
            roleId = item.RoleId;
            officialId = item.OfficialId;
        }

        #endregion

        #region Multi-Row Support

        /// <summary>Finds multiple instances of this record type.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <param name="sqlCondition">The server-side SQL condition which could be a complete WHERE clause or a sub condition used as part of an SQL WHERE clause. Null will not add a condition to the SQL.</param>
        /// <param name="orderByFieldIndexes">The selective field indexes to use for ascending order. Note the database engine has no idea which indexes are good candidates so they should be specified carefully by the calling code to avoid sluggish queries. Null will not add an ORDER BY clause to the SQL.</param>
        /// <param name="topLimitCount">The final number of rows from the results of the query to return. Specify 0 to return all results of the query.</param>
        /// <returns>The list of instances.</returns>
        public static MatchOfficial[] FindAll(IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MatchOfficialFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Non-distinct results are the default.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>Finds multiple instances of this record type.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <param name="sqlCondition">The server-side SQL condition which could be a complete WHERE clause or a sub condition used as part of an SQL WHERE clause. Null will not add a condition to the SQL.</param>
        /// <param name="orderByFieldIndexes">The selective field indexes to use for ascending order. Note the database engine has no idea which indexes are good candidates so they should be specified carefully by the calling code to avoid sluggish queries. Null will not add an ORDER BY clause to the SQL.</param>
        /// <param name="topLimitCount">The final number of rows from the results of the query to return. Specify 0 to return all results of the query.</param>
        /// <returns>The list of instances.</returns>
        public static Task<MatchOfficial[]> FindAllAsync(IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchOfficialFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            // This is the async counterpart with distinct set to false.
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>Finds multiple instances of this record type.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <param name="sqlCondition">The server-side SQL condition which could be a complete WHERE clause or a sub condition used as part of an SQL WHERE clause. Null will not add a condition to the SQL.</param>
        /// <param name="orderByFieldIndexes">The selective field indexes to use for ascending order. Note the database engine has no idea which indexes are good candidates so they should be specified carefully by the calling code to avoid sluggish queries. Null will not add an ORDER BY clause to the SQL.</param>
        /// <param name="topLimitCount">The final number of rows from the results of the query to return. Specify 0 to return all results of the query.</param>
        /// <param name="distinct">Apply DISTINCT clause to result of query.</param>
        /// <returns>The list of instances.</returns>
        public static MatchOfficial[] FindAll(IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchOfficialFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Each raw row becomes a new MatchOfficial. A topLimitCount of 0 returns every row,
            // and null field lists mean all fields and no ORDER BY.
            return orm.ReadAll(MatchOfficialMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)
                .ConvertAll(MatchOfficial.Create);
        }

        /// <summary>Finds multiple instances of this record type.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="fieldIndexes">The selective field indexes to read.</param>
        /// <param name="sqlCondition">The server-side SQL condition which could be a complete WHERE clause or a sub condition used as part of an SQL WHERE clause. Null will not add a condition to the SQL.</param>
        /// <param name="orderByFieldIndexes">The selective field indexes to use for ascending order. Note the database engine has no idea which indexes are good candidates so they should be specified carefully by the calling code to avoid sluggish queries. Null will not add an ORDER BY clause to the SQL.</param>
        /// <param name="topLimitCount">The final number of rows from the results of the query to return. Specify 0 to return all results of the query.</param>
        /// <param name="distinct">Apply DISTINCT clause to result of query.</param>
        /// <returns>The list of instances.</returns>
        public static async Task<MatchOfficial[]> FindAllAsync(IOrm orm, IEnumerable<MatchOfficialFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchOfficialFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The conversion runs after the read completes and yields new MatchOfficial objects.
            return (await orm.ReadAllAsync(MatchOfficialMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct))
                .ConvertAll(MatchOfficial.Create);
        }

        /// <summary>Saves (inserts) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static int InsertAll(IOrm orm, IList<MatchOfficial> items)
        {
            // A null field list inserts every column.
            return InsertAll(orm, items, null);
        }

        /// <summary>Saves (inserts) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchOfficial> items)
        {
            // This is the async counterpart; all columns are written.
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>Saves (inserts) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static int InsertAll(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Unlike AddNew, the items are not stamped with a time or licence number here. They
            // are written with whatever values they already hold.
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves (inserts) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // No stamping is done here either, so the items are written as they are.
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Updates all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items updated.</returns>
        public static int UpdateAll(IOrm orm, IList<MatchOfficial> items)
        {
            // A null field list updates every column.
            return UpdateAll(orm, items, null);
        }

        /// <summary>Updates all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items updated.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchOfficial> items)
        {
            // This is the async counterpart; all columns are written.
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>Updates all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items updated.</returns>
        public static int UpdateAll(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // There is no change detection or stamping here, unlike the single-item Update with an
            // original item.
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Updates all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items updated.</returns>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This is the async counterpart; the items are written without stamping.
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves (inserts or updates) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchOfficial> items)
        {
            // A null field list writes every column.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <summary>Saves (inserts or updates) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchOfficial> items)
        {
            // This is the async counterpart; all columns are written.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>Saves (inserts or updates) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static int InsertOrUpdateAll(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // Unlike the single-item InsertOrUpdate, the update time is not refreshed here.
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves (inserts or updates) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <param name="fieldIndexes">The selective field indexes to write.</param>
        /// <returns>The number of items inserted/updated.</returns>
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchOfficial> items, IEnumerable<MatchOfficialFieldIndex> fieldIndexes)
        {
            // This is the async counterpart; the items are not stamped.
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>Saves (deletes) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items deleted.</returns>
        public static int DeleteAll(IOrm orm, IList<MatchOfficial> items)
        {
            // The rows are identified by each item's key fields.
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        /// <summary>Saves (deletes) all the data.</summary>
        /// <param name="orm">The ORM.</param>
        /// <param name="items">The instances.</param>
        /// <returns>The number of items deleted.</returns>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<MatchOfficial> items)
        {
            // This is the async counterpart; rows are matched by key.
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        #endregion

        #region Utilities

        private static int CastFieldIndexToInt(MatchOfficialFieldIndex index)
        {
            // The enum values are the positions in the metadata field array, so a plain cast gives
            // the ORM index.
            return (int)index;
        }

        private static RecordData GetRecordData(MatchOfficial item)
        {
            // This exposes the item's underlying record so the list helpers can pass raw records
            // to the ORM.
            return item.RecordData;
        }

        #endregion
    }
}
