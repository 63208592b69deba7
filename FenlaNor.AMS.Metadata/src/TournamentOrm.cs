/*
 * Adds persistence to Tournament through extension and static methods that forward its RecordData
 * to an IOrm. They cover select, insert, update, insert-or-update and delete, for one item or in
 * bulk, each in a synchronous and a Task-based form. Optional TournamentFieldIndex sequences are
 * turned into integer positions by CastFieldIndexToInt through Utilities.NullableConvertAll; the
 * overloads without them pass null. The key is the single TournamentId field, set and read through
 * SetKey and GetKey, which Find and the id-based Delete use to point a record at a row before
 * handing it to the ORM. FindAll works the other way, wrapping each RecordData the ORM reads in a
 * Tournament through Tournament.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using IOrm = DalneTor.Metadata.IOrm;
using RecordData = DalneTor.Metadata.RecordData;

namespace FenlaNor.AMS.Metadata
{
    public static class TournamentOrm
    {
        #region public implementation

        #region Find/FindAsync

        /// <summary>
        /// Short form with no field list; it passes null for fieldIndexes.
        /// </summary>
        public static bool Find(this Tournament item, IOrm orm, 
            int tournamentId, bool mustBeFound)
        {
            return Find(item, orm, tournamentId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Tournament item, IOrm orm, 
            int tournamentId, bool mustBeFound)
        {
            return FindAsync(item, orm, tournamentId, mustBeFound, null);
        }

        /// <summary>
        /// Points item at tournamentId and selects, temporarily overwriting the item's key. If
        /// Select returns false, the previous key is written back. For example, an item holding 5
        /// that is asked for a missing 9 ends with TournamentId 5 again. Find restores nothing
        /// besides the key, and an exception from Select skips the restore and leaves 9 in place.
        /// </summary>
        public static bool Find(this Tournament item, IOrm orm, 
            int tournamentId, bool mustBeFound, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            int savedTournamentId;
            GetKey(item, out savedTournamentId);
            SetKey(item, tournamentId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
                { return true; }
            SetKey(item, savedTournamentId);
            return false;
        }

        /// <summary>
        /// Same save, set, select and restore steps as Find; the restore runs after the awaited
        /// SelectAsync returns false.
        /// </summary>
        public async static Task<bool> FindAsync(this Tournament item, IOrm orm, 
            int tournamentId, bool mustBeFound, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            int savedTournamentId;
            GetKey(item, out savedTournamentId);
            SetKey(item, tournamentId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
                { return true; }
            SetKey(item, savedTournamentId);
            return false;
        }

        #endregion

        #region Select/SelectAsync

        public static bool Select(this Tournament item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Tournament item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The ORM receives the item's own record with the entity name "Tournament"; Find sets
        /// TournamentId on that record before calling here.
        /// </summary>
        public static bool Select(this Tournament item, IOrm orm, bool mustBeFound, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, @"Tournament", 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Returns the ORM's task directly instead of awaiting it, so an exception thrown while
        /// converting fieldIndexes reaches the caller at the call, not inside the task.
        /// </summary>
        public static Task<bool> SelectAsync(this Tournament item, IOrm orm, bool mustBeFound, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, @"Tournament", 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region AddNew/AddNewAsync

        public static void AddNew(this Tournament item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this Tournament item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Unlike the other single-item methods this returns nothing, so a failure can reach the
        /// caller only as an exception.
        /// </summary>
        public static void AddNew(this Tournament item, IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits InsertAsync so the returned Task carries no result, matching the void AddNew.
        /// </summary>
        public async static Task AddNewAsync(this Tournament item, IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Update/UpdateAsync

        public static bool Update(this Tournament item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this Tournament item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the ORM's bool result unchanged.
        /// </summary>
        public static bool Update(this Tournament item, IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this Tournament item, IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdate/InsertOrUpdateAsync

        public static bool InsertOrUpdate(this Tournament item, 
            IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this Tournament item, 
            IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Same shape as Update; whether a row is inserted or updated is left to
        /// orm.InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this Tournament item, 
            IOrm orm, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this Tournament item, 
            IOrm orm, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Delete/DeleteAsync

        /// <summary>
        /// Only the item's record and mustSucceed go to the ORM, so the row is picked from what
        /// that record holds.
        /// </summary>
        public static bool Delete(this Tournament item, 
            IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Tournament item, 
            IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway Tournament with only the key set, then deletes through the extension
        /// form; every other field stays as the new record has it.
        /// </summary>
        public static bool Delete(IOrm orm, 
            int tournamentId, bool mustSucceed)
        {
            var key = new Tournament();
            SetKey(key, tournamentId);
            return Delete(key, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, 
            int tournamentId, bool mustSucceed)
        {
            var key = new Tournament();
            SetKey(key, tournamentId);
            return DeleteAsync(key, orm, mustSucceed);
        }

        #endregion

        #region SetKey/GetKey

        /// <summary>
        /// TournamentId is the single key field, so one int is enough to identify a row here.
        /// </summary>
        public static void SetKey(this Tournament item, int tournamentId)
        {
            item.TournamentId = tournamentId;
        }

        /// <summary>
        /// Uses an out parameter to mirror SetKey; Find calls it to save the key before overwriting
        /// it.
        /// </summary>
        public static void GetKey(this Tournament item, out int tournamentId)
        {
            tournamentId = item.TournamentId;
        }

        #endregion

        #region FindAll/FindAllAsync

        /// <summary>
        /// Unlike the five-argument FindAllAsync, this overload can be called with the IOrm alone,
        /// sending null for the field list, condition and ordering, -1 for topLimitCount and false
        /// for distinct.
        /// </summary>
        public static Tournament[] FindAll(IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes = null, string sqlCondition = null, 
            IEnumerable<TournamentFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, 
                topLimitCount, false);
        }

        /// <summary>
        /// Has no default values, so all four arguments must be given even when they are null.
        /// </summary>
        public static Task<Tournament[]> FindAllAsync(IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<TournamentFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, 
                topLimitCount, false);
        }

        /// <summary>
        /// sqlCondition goes to orm.ReadAll as given, with no escaping or checking here. Each
        /// RecordData returned is wrapped by Tournament.Create, so it passes
        /// Utilities.ValidateRecordData against the same invariant used for the read.
        /// </summary>
        public static Tournament[] FindAll(IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<TournamentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, Tournament>(orm.ReadAll(TournamentMetadata.Invariant, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), 
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
                topLimitCount, distinct), Tournament.Create);
        }

        /// <summary>
        /// Awaits the read before converting, so the records are wrapped only after the ORM's task
        /// has completed.
        /// </summary>
        public async static Task<Tournament[]> FindAllAsync(IOrm orm, 
            IEnumerable<TournamentFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<TournamentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, Tournament>(await orm.ReadAllAsync(TournamentMetadata.Invariant, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), 
                sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
                topLimitCount, distinct), Tournament.Create);
        }

        #endregion

        #region InsertAll/InsertAllAsync

        public static int InsertAll(IOrm orm, IList<Tournament> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Tournament> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Items are reduced to their own RecordData objects through GetRecordData, so the ORM acts
        /// on the records these Tournament instances wrap; the int returned is the ORM's count.
        /// </summary>
        public static int InsertAll(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region UpdateAll/UpdateAllAsync

        public static int UpdateAll(IOrm orm, IList<Tournament> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Tournament> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateAll/InsertOrUpdateAllAsync

        public static int InsertOrUpdateAll(IOrm orm, IList<Tournament> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Tournament> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, 
            IList<Tournament> items, IEnumerable<TournamentFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region DeleteAll/DeleteAllAsync

        /// <summary>
        /// Bulk delete takes no field list; only the records are passed to the ORM.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Tournament> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Tournament> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion

        #endregion

        #region private implementation

        /// <summary>
        /// The ORM receives this numeric value as a field position, so it matches
        /// TournamentMetadata.GetFields only when each TournamentFieldIndex value equals the
        /// position there, for example 9 for fldPrizeMoney.
        /// </summary>
        private static int CastFieldIndexToInt(TournamentFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Returns the wrapped record itself, so the bulk methods hand the ORM the same objects the
        /// Tournament instances hold.
        /// </summary>
        private static RecordData GetRecordData(Tournament item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
