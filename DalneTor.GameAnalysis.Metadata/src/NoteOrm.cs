/*
 * Moves Note records between memory and an IOrm, either one item at a time through extension
 * methods or as lists through static batch methods, each with a sync and an async form. Every
 * method reduces its arguments to what the ORM takes: the item's RecordData and field-index lists
 * converted from NoteFieldIndex to int, where a null list stays null. Overloads without a field
 * list forward null, and key-based methods first write the five key fields into a Note through
 * SetKey. Find saves the current key with GetKey before it selects, and FindAll builds Notes from
 * rows read against NoteMetadata.Invariant.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class NoteOrm
    {
        // Individual record access methods.
        public static bool Find(this Note item, IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustBeFound)
        {
            // Forwards with a null field list, which Select passes to the ORM as null after
            // conversion.
            return Find(item, orm, matchId, noteType, clubId, periodId, id, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Note item, IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustBeFound)
        {
            return FindAsync(item, orm, matchId, noteType, clubId, periodId, id, mustBeFound, null);
        }

        /// <summary>
        /// Example: an item holds the key (1, t, 2, 3, 4) and Find is called with matchId 7; if
        /// Select returns false, the item gets (1, t, 2, 3, 4) back. Only the key is restored, so
        /// any other field that the ORM changed during a failed select is not undone.
        /// </summary>
        public static bool Find(this Note item, IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // The current key is saved so that a failed lookup leaves the item's key as it was,
            // not set to the searched key.
            int saved0; NoteTypeKnownId saved1; int saved2; int saved3; int saved4; GetKey(item, out saved0, out saved1, out saved2, out saved3, out saved4);
            // Select is only given the item's RecordData, so the searched key has to be written
            // into the item before the lookup.
            SetKey(item, matchId, noteType, clubId, periodId, id);
            // On success the item keeps the new key together with the fields that were read.
            if (Select(item, orm, mustBeFound, fieldIndexes))
                return true;
            // The saved key is only put back when Select returns false; if Select throws, the item
            // keeps the searched key.
            SetKey(item, saved0, saved1, saved2, saved3, saved4);
            return false;
        }

        /// <summary>
        /// The item holds the searched key from this point until the awaited select finishes, so
        /// code that reads the item before the task completes sees the new key.
        /// </summary>
        public static async Task<bool> FindAsync(this Note item, IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            int saved0; NoteTypeKnownId saved1; int saved2; int saved3; int saved4; GetKey(item, out saved0, out saved1, out saved2, out saved3, out saved4);
            SetKey(item, matchId, noteType, clubId, periodId, id);
            // As in Find, the key is restored only on a false result, not on an exception.
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                return true;
            SetKey(item, saved0, saved1, saved2, saved3, saved4);
            return false;
        }

        /// <summary>
        /// No key is passed here: the row is the one whose key is already in the item, set by
        /// SetKey or by an earlier read.
        /// </summary>
        public static bool Select(this Note item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Note item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        public static bool Select(this Note item, IOrm orm, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // A null fieldIndexes stays null after conversion and is passed to the ORM unchanged;
            // "Note" is the name passed to the ORM with the select.
            return orm.Select(item.RecordData, mustBeFound, "Note", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the ORM's task directly, converting the field list in the same way as the sync
        /// Select.
        /// </summary>
        public static Task<bool> SelectAsync(this Note item, IOrm orm, bool mustBeFound, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Note", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
		
        /// <summary>
        /// Nothing is returned, so any result of the ORM's insert is not visible to callers of
        /// AddNew.
        /// </summary>
        public static void AddNew(this Note item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Note item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        public static void AddNew(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // Only the listed fields are passed when fieldIndexes is given; null passes no field
            // list to the ORM.
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits the insert inside this method, so an exception from InsertAsync reaches the
        /// caller through the returned task.
        /// </summary>
        public static async Task AddNewAsync(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Note item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        
        public static Task<bool> UpdateAsync(this Note item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// The item's key picks the row and fieldIndexes limits which fields are written; the ORM's
        /// bool is returned as it is.
        /// </summary>
        public static bool Update(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Async counterpart of Update with the same key and field-list handling.
        /// </summary>
        public static Task<bool> UpdateAsync(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Note item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        
        public static Task<bool> InsertOrUpdateAsync(this Note item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }
		
        /// <summary>
        /// Same conversion as Update; which of insert or update takes place is decided by the ORM,
        /// not here.
        /// </summary>
        public static bool InsertOrUpdate(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<bool> InsertOrUpdateAsync(this Note item, IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Only the record is passed, so the row that is deleted is chosen by the key held in the
        /// item's RecordData; mustSucceed goes to the ORM unchanged.
        /// </summary>
        public static bool Delete(this Note item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Note item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        public static bool Delete(IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustSucceed)
        {
            // A fresh item only needs its key set, because the delete is given the whole record
            // and the key identifies the row.
            var item = new Note();
            SetKey(item, matchId, noteType, clubId, periodId, id);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// The temporary Note is not returned, so the caller only gets the ORM's result and has no
        /// access to the record that was deleted.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id, bool mustSucceed)
        {
            var item = new Note();
            SetKey(item, matchId, noteType, clubId, periodId, id);
            return DeleteAsync(item, orm, mustSucceed);
        }

        public static void SetKey(this Note item, int matchId, NoteTypeKnownId noteType, int clubId, int periodId, int id)
        {
            // These are the five fields of the primary key, in the same order as GetKey returns
            // them.
            item.MatchId = matchId;
            item.NoteType = noteType;
            item.ClubId = clubId;
            item.PeriodId = periodId;
            item.Id = id;
        }

        /// <summary>
        /// Gives the key back in the order that SetKey takes it, which lets Find store it in five
        /// locals and pass them straight back to SetKey.
        /// </summary>
        public static void GetKey(this Note item, out int matchId, out NoteTypeKnownId noteType, out int clubId, out int periodId, out int id)
        {
            matchId = item.MatchId;
            noteType = item.NoteType;
            clubId = item.ClubId;
            periodId = item.PeriodId;
            id = item.Id;
        }

        // Bulk access methods.
        public static Note[] FindAll(IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<NoteFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            // Example: FindAll(orm) reads with no field list, no condition, no ordering,
            // topLimitCount -1 and distinct false.
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync overload, these parameters have no default values, so callers of the
        /// async form must give all five.
        /// </summary>
        public static Task<Note[]> FindAllAsync(IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<NoteFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        public static Note[] FindAll(IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<NoteFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // Each row from the ORM becomes a Note through Note.Create, so the array has one Note
            // per row read.
            return Utilities.ConvertAll(
                orm.ReadAll(NoteMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                Note.Create);
        }

        /// <summary>
        /// The rows are converted only after the awaited read completes, so Note.Create runs in the
        /// continuation and not while the read is pending.
        /// </summary>
        public static async Task<Note[]> FindAllAsync(IOrm orm, IEnumerable<NoteFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<NoteFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(NoteMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                Note.Create);
        }

        /// <summary>
        /// Forwards a null field list, so the ORM receives no field list for the batch.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Note> items)
        {
            return InsertAll(orm, items, null);
        }
        
        public static Task<int> InsertAllAsync(IOrm orm, IList<Note> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// A null list passed as fieldIndexes turns into a null int list, while items itself is
        /// always converted element by element.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            // The items are turned into their RecordData in list order before the batch insert;
            // the ORM's result is passed back unchanged.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Forwards a null field list to the batch update, as InsertAll does.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Note> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Note> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Each item's key picks its row; the int returned by the ORM is passed back unchanged.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async counterpart of UpdateAll, returning the ORM's task directly.
        /// </summary>
        public static Task<int> UpdateAllAsync(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Note> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Note> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
		
        /// <summary>
        /// As in the other batch methods, the records are collected in list order before the single
        /// ORM call.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        
        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Note> items, IEnumerable<NoteFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<Note> items)
        {
            // The ORM is given the whole records and no field list; its result is returned
            // unchanged.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Async counterpart of DeleteAll, which also passes no field list.
        /// </summary>
        public static Task<int> DeleteAllAsync(IOrm orm, IList<Note> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        // Private methods.
        private static int CastFieldIndexToInt(NoteFieldIndex index) { return (int)index; }
		
		/// <summary>
		/// Passed as a method group to ConvertAll by every batch write method, so each Note in the
		/// list contributes exactly its RecordData to the ORM call.
		/// </summary>
		private static RecordData GetRecordData(Note item) { return item.RecordData; }
    }
}
