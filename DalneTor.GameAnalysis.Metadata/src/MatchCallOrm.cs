/*
 * Extension and static helpers that turn typed MatchCall keys and MatchCallFieldIndex lists into
 * calls on an IOrm, always handing over the item's RecordData rather than the item itself. Most
 * operations come as sync and async pairs, and their short overloads only fill in defaults (a null
 * field list, licence number 0, no original item, distinct false) before forwarding to one full
 * overload. Single-record writes stamp UpdateDateTimeUtc, and UpdateLicenceNumber when given, on
 * the caller's item before the ORM call; Update stamps only when a comparison with an original
 * item finds a difference, and the bulk helpers never stamp. Key handling goes through SetKey and
 * GetKey, which Find uses to overwrite the key temporarily and to put it back on a miss.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Holds no fields of its own, so any state these methods change belongs to the MatchCall item
    /// or to the IOrm passed in.
    /// </summary>
    public static class MatchCallOrm
    {
        /// <summary>
        /// Overloads without fieldIndexes pass null, so all fields are read.
        /// </summary>
        public static bool Find(this MatchCall item, IOrm orm, int matchId, int callNumber, bool mustBeFound)
        {
            return Find(item, orm, matchId, callNumber, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this MatchCall item, IOrm orm, int matchId, int callNumber, bool mustBeFound)
        {
            // Returns the full overload's task directly instead of awaiting it, so this wrapper
            // adds no state machine of its own.
            return FindAsync(item, orm, matchId, callNumber, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row for the given key into item. On a miss the previous key is put back, but
        /// other fields may already have been changed by Select; on a hit item keeps the new key.
        /// Whether a miss throws depends on mustBeFound in the ORM.
        /// </summary>
        public static bool Find(this MatchCall item, IOrm orm, int matchId, int callNumber, bool mustBeFound, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // The current key is captured before it is overwritten so that a miss can restore it.
            // For example, an item holding (5, 2) that is searched for (7, 1) with no matching row
            // ends up holding (5, 2) again.
            int savedMatchId;
            int savedCallNumber;

            item.GetKey(out savedMatchId, out savedCallNumber);

            // Select receives only item.RecordData, so the wanted key has to be written into the
            // item before the lookup.
            item.SetKey(matchId, callNumber);

            // There is no try/finally, so if Select throws, the restore below is skipped and the
            // item keeps the searched-for key.
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            // Reached only when Select returns false.
            item.SetKey(savedMatchId, savedCallNumber);

            return false;
        }

        /// <summary>
        /// Same as Find: restores the previous key only when no row is found.
        /// </summary>
        public static async Task<bool> FindAsync(this MatchCall item, IOrm orm, int matchId, int callNumber, bool mustBeFound, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            int savedMatchId;
            int savedCallNumber;

            // The key is saved before the await, so the restore uses the values the item held when
            // the call began.
            item.GetKey(out savedMatchId, out savedCallNumber);

            // Between this point and the end of the await, any other code that reads the item sees
            // the searched-for key.
            item.SetKey(matchId, callNumber);

            // If SelectAsync faults, the exception surfaces here and the old key is not restored.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedMatchId, savedCallNumber);

            return false;
        }

        public static bool Select(this MatchCall item, IOrm orm, bool mustBeFound)
        {
            // Forwards with a null field list, which reaches the ORM as null.
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this MatchCall item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The enum indexes are cast to int for the ORM; a null list stays null and means every
        /// field.
        /// </summary>
        public static bool Select(this MatchCall item, IOrm orm, bool mustBeFound, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // The result comes straight from orm.Select. Nothing on the item is reset here when no
            // row matches, which is why Find does its own key restore.
            return orm.Select(item.RecordData, mustBeFound, "MatchCall", Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static Task<bool> SelectAsync(this MatchCall item, IOrm orm, bool mustBeFound, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // This method is not async, so the field-list conversion runs when it is called and
            // any exception from it is thrown directly rather than stored in the task.
            return orm.SelectAsync(item.RecordData, mustBeFound, "MatchCall", Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static void AddNew(this MatchCall item, IOrm orm)
        {
            // Licence number 0 leaves UpdateLicenceNumber as it is, but the timestamp is still
            // refreshed by the full overload.
            AddNew(item, orm, null, 0);
        }

        public static Task AddNewAsync(this MatchCall item, IOrm orm)
        {
            return AddNewAsync(item, orm, null, 0);
        }

        public static void AddNew(this MatchCall item, IOrm orm, int licenceNumber)
        {
            // Passes the licence number with a null field list.
            AddNew(item, orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this MatchCall item, IOrm orm, int licenceNumber)
        {
            return AddNewAsync(item, orm, null, licenceNumber);
        }

        public static void AddNew(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            AddNew(item, orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return AddNewAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Stamps the audit fields before inserting so the stored row carries them. A licence
        /// number of 0 or less leaves UpdateLicenceNumber as it is; the time is always refreshed.
        /// </summary>
        public static void AddNew(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Trace: AddNew(item, orm, 42) sets UpdateLicenceNumber to 42 and then stamps the
            // time, while AddNew(item, orm) stamps only the time.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            // UtcNow is read once, just before the insert, so the stored value is the time of this
            // call and not of the item's creation.
            item.UpdateDateTimeUtc = DateTime.UtcNow;

            // The stamps are set on the caller's item beforehand and are not rolled back if the
            // insert throws.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static async Task AddNewAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Everything before the first await runs synchronously, so the caller's item already
            // carries both stamps when AddNewAsync returns its task.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            // Faults from InsertAsync surface when the returned task is awaited; the item keeps
            // the stamps either way.
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static bool Update(this MatchCall item, IOrm orm)
        {
            // With no original item, the row is written with whatever audit values the item
            // already holds.
            return Update(item, orm, null, null, 0);
        }

        public static Task<bool> UpdateAsync(this MatchCall item, IOrm orm)
        {
            return UpdateAsync(item, orm, null, null, 0);
        }

        public static bool Update(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return Update(item, orm, fieldIndexes, null, 0);
        }

        public static Task<bool> UpdateAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return UpdateAsync(item, orm, fieldIndexes, null, 0);
        }

        public static bool Update(this MatchCall item, IOrm orm, MatchCall originalItem, int licenceNumber)
        {
            // Both the comparison and the write get a null field list.
            return Update(item, orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this MatchCall item, IOrm orm, MatchCall originalItem, int licenceNumber)
        {
            return UpdateAsync(item, orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// With an original item, the audit fields are touched only when the compared fields
        /// differ, so an unchanged save keeps its old stamp. With no original item they are never
        /// touched. The comparison uses the same field list as the write, so a change outside
        /// fieldIndexes does not count.
        /// </summary>
        public static bool Update(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, MatchCall originalItem, int licenceNumber)
        {
            // The && short-circuits, so with a null original no comparer is built. Trace: if the
            // item and the original differ only in fldDescription and licenceNumber is 7, the item
            // gets UpdateLicenceNumber 7 and a new time; if they are equal, both stay as loaded
            // and the stored row keeps its old stamp.
            if (originalItem != null && new RecordDataComparer(MatchCallMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt))).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                // Set after the licence number, inside the same branch, so the two audit fields
                // always change together here.
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // Returns orm.Update's result as it is; the audit fields are written as part of the
            // item's RecordData.
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Same rules as Update; the audit fields are set before the task starts, not when it
        /// completes.
        /// </summary>
        public static Task<bool> UpdateAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, MatchCall originalItem, int licenceNumber)
        {
            // Not async, so the comparison and stamping run on the calling thread, and an
            // exception from the comparer is thrown directly instead of being placed in the task.
            if (originalItem != null && new RecordDataComparer(MatchCallMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt))).Compare(item.RecordData, originalItem.RecordData) != 0)
            {
                if (licenceNumber > 0)
                    item.UpdateLicenceNumber = licenceNumber;

                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }

            // The ORM task is returned as it is; the item was already stamped before it started.
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static bool InsertOrUpdate(this MatchCall item, IOrm orm)
        {
            // Defaults to no licence number and a null field list, so only the time stamp changes.
            return InsertOrUpdate(item, orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this MatchCall item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null, 0);
        }

        public static bool InsertOrUpdate(this MatchCall item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdate(item, orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this MatchCall item, IOrm orm, int licenceNumber)
        {
            return InsertOrUpdateAsync(item, orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return InsertOrUpdate(item, orm, fieldIndexes, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Unlike Update, this always refreshes the timestamp, even if nothing changed.
        /// </summary>
        public static bool InsertOrUpdate(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Trace: InsertOrUpdate(item, orm, 9) sets UpdateLicenceNumber to 9 whether the row
            // ends up inserted or updated.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            // Whether an insert or an update happens is left to the ORM; the stamps are set on the
            // item either way.
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// The stamp is applied synchronously before the ORM task is returned.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this MatchCall item, IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;

            item.UpdateDateTimeUtc = DateTime.UtcNow;

            // Exceptions thrown before this return, such as from the field-list conversion, reach
            // the caller directly rather than through the task.
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static bool Delete(this MatchCall item, IOrm orm, bool mustSucceed)
        {
            // Only the item's RecordData is passed; mustSucceed is handed through, and the boolean
            // result comes from the ORM.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this MatchCall item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a blank record with only the key set; deletion goes by primary key, so the other
        /// fields do not need loading.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, int callNumber, bool mustSucceed)
        {
            // A fresh item whose non-key fields stay at their defaults.
            var item = new MatchCall();

            // The key order (match, call number) matches the first two metadata fields that make
            // up the primary key.
            item.SetKey(matchId, callNumber);

            // A static call to the item-based overload, so deleting by key and deleting by item
            // take the same ORM path.
            return Delete(item, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int callNumber, bool mustSucceed)
        {
            var item = new MatchCall();

            item.SetKey(matchId, callNumber);

            // Returns the ORM's task directly; the temporary item is referenced only by that call.
            return DeleteAsync(item, orm, mustSucceed);
        }

        public static void SetKey(this MatchCall item, int matchId, int callNumber)
        {
            // Writes only the two key properties; every other field on the item is left as it was.
            item.MatchId = matchId;
            item.CallNumber = callNumber;
        }

        public static void GetKey(this MatchCall item, out int matchId, out int callNumber)
        {
            // Reads the key without changing the item, so Find can call it before SetKey.
            matchId = item.MatchId;
            callNumber = item.CallNumber;
        }

        /// <summary>
        /// topLimitCount and distinct are handed to the ORM unchanged; these overloads pass
        /// distinct as false.
        /// </summary>
        public static MatchCall[] FindAll(IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MatchCallFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // The optional parameters let callers name just what they need, for example
            // FindAll(orm, sqlCondition: condition); the async counterpart has no defaults.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<MatchCall[]> FindAllAsync(IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchCallFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Each returned RecordData is wrapped through MatchCall.Create, which validates it against
        /// this table's layout.
        /// </summary>
        public static MatchCall[] FindAll(IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchCallFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // MatchCallMetadata.Invariant tells the ORM which table and field layout to read. Both
            // field lists are converted to int, and the sqlCondition string is passed on
            // unchanged.
            return Utilities.ConvertAll(orm.ReadAll(MatchCallMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct), new Func<RecordData, MatchCall>(MatchCall.Create));
        }

        public static async Task<MatchCall[]> FindAllAsync(IOrm orm, IEnumerable<MatchCallFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchCallFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // The read is awaited first, and only then are the rows wrapped into MatchCall items.
            return Utilities.ConvertAll(await orm.ReadAllAsync(MatchCallMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)), topLimitCount, distinct), new Func<RecordData, MatchCall>(MatchCall.Create));
        }

        public static int InsertAll(IOrm orm, IList<MatchCall> items)
        {
            // Forwards with a null field list.
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchCall> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// The bulk helpers pass records as they are: unlike AddNew and InsertOrUpdate they never
        /// set UpdateDateTimeUtc or UpdateLicenceNumber. The returned count comes from the ORM.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // Each item contributes its own RecordData through GetRecordData; the items'
            // properties are not read or changed here.
            return orm.InsertAll(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// No original comparison or audit stamping is done here.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<MatchCall> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchCall> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // Like InsertAll, this sends the records as they are, with the field list converted to
            // int.
            return orm.UpdateAll(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<MatchCall> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchCall> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            // The choice between insert and update for each record is made inside the ORM.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<MatchCall> items, IEnumerable<MatchCallFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)), Utilities.NullableConvertAll(fieldIndexes, new Func<MatchCallFieldIndex, int>(CastFieldIndexToInt)));
        }

        /// <summary>
        /// Deletes by the key fields each item currently holds.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<MatchCall> items)
        {
            // Takes no field list, because only each record's key matters for the delete.
            return orm.DeleteAll(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<MatchCall> items)
        {
            // The async form builds the RecordData list synchronously before returning the ORM's
            // task.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, new Func<MatchCall, RecordData>(GetRecordData)));
        }

        private static int CastFieldIndexToInt(MatchCallFieldIndex index)
        {
            // The enum's numeric value is used directly as the field index, so the enum values
            // must line up with the positions of MatchCallMetadata's field array.
            return (int)index;
        }

        private static RecordData GetRecordData(MatchCall item)
        {
            // Used as a delegate by the bulk helpers to turn items into the RecordData list the
            // ORM expects.
            return item.RecordData;
        }
    }
}
