/*
 * Maps Match objects to storage through an IOrm, using extension and static methods that pass the
 * item's RecordData, plus optional field index lists cast from MatchFieldIndex to int, to the
 * matching IOrm call under the name "Match". The data operations come in sync and async pairs with
 * the same steps, and the shorter overloads forward to a fuller one, filling in null for field
 * lists and 0 for the licence number. The single-item write paths set UpdateDateTimeUtc, and
 * UpdateLicenceNumber when the licence number is positive, on the caller's object before the orm
 * call. Update stamps only when a differing original is given. MatchId is the only key and is read
 * and written through GetKey and SetKey.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Provides (optional) Object Relational Mapping (access to the data).
    /// </summary>
    public static class MatchOrm
    {
        #region Find.
        /// <summary>
        /// Looks up the row for matchId by loading it into this same item, so on success the item's
        /// RecordData holds whatever Select fetched.
        /// </summary>
        public static bool Find(this Match item, IOrm orm, int matchId, bool mustBeFound)
        {
            return item.Find(orm, matchId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this Match item, IOrm orm, int matchId, bool mustBeFound)
        {
            return item.FindAsync(orm, matchId, mustBeFound, null);
        }

        /// <summary>
        /// The key is swapped in before Select because Select sends the item's own RecordData, so
        /// the MatchId in it picks the row to read.
        /// </summary>
        public static bool Find(this Match item, IOrm orm, int matchId, bool mustBeFound, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            // The old key is kept so that a failed lookup does not leave the item pointing at
            // matchId, for example a later Update or Delete on a new item whose MatchId was 0.
            int savedMatchId; item.GetKey(out savedMatchId); item.SetKey(matchId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;
            // Only the key is put back after a failure; any other field Select may have touched is
            // left as it is.
            item.SetKey(savedMatchId);
            return false;
        }

        /// <summary>
        /// Same save, swap and restore as Find, but the key is restored only after the awaited
        /// select has finished.
        /// </summary>
        public static async Task<bool> FindAsync(this Match item, IOrm orm, int matchId, bool mustBeFound, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            int savedMatchId; item.GetKey(out savedMatchId); item.SetKey(matchId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;
            item.SetKey(savedMatchId);
            return false;
        }
        #endregion

        #region Select.
        public static bool Select(this Match item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this Match item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads into the item's RecordData for whatever MatchId it already holds. mustBeFound is
        /// passed to the orm unchanged.
        /// </summary>
        public static bool Select(this Match item, IOrm orm, bool mustBeFound, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Match", fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static Task<bool> SelectAsync(this Match item, IOrm orm, bool mustBeFound, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Match", fieldIndexes.NullableConvertAll(index => (int)index));
        }
        #endregion

        #region AddNew.
        public static void AddNew(this Match item, IOrm orm)
        {
            item.AddNew(orm, null, 0);
        }

        public static Task AddNewAsync(this Match item, IOrm orm)
        {
            return item.AddNewAsync(orm, null, 0);
        }

        public static void AddNew(this Match item, IOrm orm, int licenceNumber)
        {
            item.AddNew(orm, null, licenceNumber);
        }

        public static Task AddNewAsync(this Match item, IOrm orm, int licenceNumber)
        {
            return item.AddNewAsync(orm, null, licenceNumber);
        }

        public static void AddNew(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            item.AddNew(orm, fieldIndexes, 0);
        }

        public static Task AddNewAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return item.AddNewAsync(orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Sets the audit fields on the item first, so both the inserted row and the caller's
        /// object carry the same timestamp. If the insert throws, the item keeps the new values
        /// anyway.
        /// </summary>
        public static void AddNew(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, int licenceNumber)
        {
            // A licence number of 0 or below, which the shorter overloads pass, leaves
            // UpdateLicenceNumber at its current value.
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }


        /// <summary>
        /// Same stamping as AddNew, applied before awaiting the insert.
        /// </summary>
        public static async Task AddNewAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }
        #endregion

        #region Update.
        /// <summary>
        /// Passes a null original, so this form never changes UpdateDateTimeUtc or
        /// UpdateLicenceNumber and writes the fields exactly as the caller left them.
        /// </summary>
        public static bool Update(this Match item, IOrm orm)
        {
            return item.Update(orm, null, default(Match), 0);
        }

        public static Task<bool> UpdateAsync(this Match item, IOrm orm)
        {
            return item.UpdateAsync(orm, null, default(Match), 0);
        }

        public static bool Update(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return item.Update(orm, fieldIndexes, default(Match), 0);
        }

        public static Task<bool> UpdateAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return item.UpdateAsync(orm, fieldIndexes, default(Match), 0);
        }

        public static bool Update(this Match item, IOrm orm, Match originalItem, int licenceNumber)
        {
            return item.Update(orm, null, originalItem, licenceNumber);
        }

        public static Task<bool> UpdateAsync(this Match item, IOrm orm, Match originalItem, int licenceNumber)
        {
            return item.UpdateAsync(orm, null, originalItem, licenceNumber);
        }

        /// <summary>
        /// Stamps the audit fields only when an original copy is given and differs from the item in
        /// the compared fields, so saving an unchanged item keeps its old timestamp.
        /// </summary>
        public static bool Update(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, Match originalItem, int licenceNumber)
        {
            if (originalItem != null)
            {
                var fieldIndices = fieldIndexes.NullableConvertAll(index => (int)index);
                // The comparer uses the same field subset that will be written. For example, if
                // fieldIndexes names only one field, a change in another field does not count and
                // the item is not stamped.
                if (new RecordDataComparer(MatchMetadata.Invariant, fieldIndices).Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    if (licenceNumber > 0)
                        item.UpdateLicenceNumber = licenceNumber;
                    item.UpdateDateTimeUtc = DateTime.UtcNow;
                }
            }
            // The write happens whether or not anything changed; the comparison decides only the
            // stamping. The bool result comes straight from the orm.
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }

        /// <summary>
        /// Same rules as Update. The stamping runs synchronously before the orm task is returned,
        /// so it is visible as soon as the call returns.
        /// </summary>
        public static Task<bool> UpdateAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, Match originalItem, int licenceNumber)
        {
            if (originalItem != null)
            {
                var fieldIndices = fieldIndexes.NullableConvertAll(index => (int)index);
                if (new RecordDataComparer(MatchMetadata.Invariant, fieldIndices).Compare(item.RecordData, originalItem.RecordData) != 0)
                {
                    if (licenceNumber > 0)
                        item.UpdateLicenceNumber = licenceNumber;
                    item.UpdateDateTimeUtc = DateTime.UtcNow;
                }
            }
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }
        #endregion

        #region InsertOrUpdate.
        public static bool InsertOrUpdate(this Match item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Match item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null, 0);
        }

        public static bool InsertOrUpdate(this Match item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdate(orm, null, licenceNumber);
        }

        public static Task<bool> InsertOrUpdateAsync(this Match item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdateAsync(orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdate(orm, fieldIndexes, 0);
        }

        public static Task<bool> InsertOrUpdateAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdateAsync(orm, fieldIndexes, 0);
        }

        /// <summary>
        /// Unlike Update, this path stamps unconditionally, with no original to compare against, so
        /// every call moves UpdateDateTimeUtc forward.
        /// </summary>
        public static bool InsertOrUpdate(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }

        /// <summary>
        /// Same unconditional stamping as InsertOrUpdate, done before the orm task is started.
        /// </summary>
        public static Task<bool> InsertOrUpdateAsync(this Match item, IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0)
                item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(index => (int)index));
        }
        #endregion

        #region Delete.
        /// <summary>
        /// Hands the whole RecordData to the orm, so the item's current MatchId decides what is
        /// deleted. mustSucceed is passed through unchanged.
        /// </summary>
        public static bool Delete(this Match item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this Match item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Builds a throwaway Match with only the key set, so a row can be removed without loading
        /// it first. Every other field keeps the value new Match() gives it.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, bool mustSucceed)
        {
            var item = new Match(); item.SetKey(matchId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int matchId, bool mustSucceed)
        {
            var item = new Match(); item.SetKey(matchId);
            return item.DeleteAsync(orm, mustSucceed);
        }
        #endregion

        #region Key.
        /// <summary>
        /// MatchId alone forms the key, which is why Find, Delete and the key-only Delete need just
        /// one int.
        /// </summary>
        public static void SetKey(this Match item, int matchId)
        {
            item.MatchId = matchId;
        }

        public static void GetKey(this Match item, out int matchId)
        {
            matchId = item.MatchId;
        }
        #endregion

        #region FindAll.
        /// <summary>
        /// Optional parameters make every filter skippable here. topLimitCount defaults to -1 and
        /// is passed to the orm as is. distinct is always false in this form.
        /// </summary>
        public static Match[] FindAll(IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<MatchFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync form, this overload has no defaults, so callers must pass all five
        /// values.
        /// </summary>
        public static Task<Match[]> FindAllAsync(IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Match[] FindAll(IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var recordDataArray = orm.ReadAll(MatchMetadata.Invariant, fieldIndexes.NullableConvertAll(index => (int)index), sqlCondition, orderByFieldIndexes.NullableConvertAll(index => (int)index), topLimitCount, distinct);
            // Each returned record is wrapped through Match.Create, so the result array has one
            // Match per record in the orm's order.
            return recordDataArray.ConvertAll(recordData => Match.Create(recordData));
        }

        /// <summary>
        /// Same read and wrapping as FindAll, awaited.
        /// </summary>
        public static async Task<Match[]> FindAllAsync(IOrm orm, IEnumerable<MatchFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<MatchFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            var recordDataArray = await orm.ReadAllAsync(MatchMetadata.Invariant, fieldIndexes.NullableConvertAll(index => (int)index), sqlCondition, orderByFieldIndexes.NullableConvertAll(index => (int)index), topLimitCount, distinct);
            return recordDataArray.ConvertAll(recordData => Match.Create(recordData));
        }
        #endregion

        #region All.
        public static int InsertAll(IOrm orm, IList<Match> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Match> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the list to an array of RecordData in list order. Unlike AddNew, batch methods
        /// set no audit fields, so items go out with whatever UpdateDateTimeUtc they hold. The int
        /// is the orm's result, returned unchanged.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static int UpdateAll(IOrm orm, IList<Match> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Match> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Sends every item's RecordData with the same field subset, with no per-item comparison or
        /// stamping as the single-item Update with an original does.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<Match> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Match> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// No audit stamping here either, unlike the single-item InsertOrUpdate, which always
        /// refreshes UpdateDateTimeUtc.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Match> items, IEnumerable<MatchFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(item => item.RecordData), fieldIndexes.NullableConvertAll(index => (int)index));
        }

        /// <summary>
        /// Each item's full RecordData is passed, so the MatchId each one holds decides what is
        /// deleted. There is no mustSucceed flag in the batch form.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<Match> items)
        {
            return orm.DeleteAll(items.ConvertAll(item => item.RecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<Match> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(item => item.RecordData));
        }
        #endregion
    }
}
