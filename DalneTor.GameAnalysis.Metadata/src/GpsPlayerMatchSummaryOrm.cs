/*
 * Extension and static helpers that persist GpsPlayerMatchSummary records through an IOrm by
 * handing each item's RecordData to the matching orm call. Every operation comes in a synchronous
 * and a Task-based form. Most operations also have a shorter overload that passes null for the
 * field list, so the real work sits in one full overload per operation. Typed field-index enums
 * become ints through CastFieldIndexToInt before they reach the orm, and batch methods map items
 * to records through GetRecordData. Find and FindAsync use SetKey and GetKey to try a key and put
 * the old one back when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class GpsPlayerMatchSummaryOrm
    {
        /// <summary>
        /// Same as the full Find with a null field list, which goes on to Select unchanged.
        /// </summary>
        public static bool Find(this GpsPlayerMatchSummary item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound)
        {
            return item.Find(orm, matchId, clubId, playerId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this GpsPlayerMatchSummary item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound)
        {
            return item.FindAsync(orm, matchId, clubId, playerId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row for the given key into item. The current key is saved first because SetKey
        /// overwrites it before Select runs, and on a false result the saved key is written back.
        /// Example: an item keyed (1, 2, 3) calls Find(orm, 10, 20, 30, false) and Select returns
        /// false, so the item ends keyed (1, 2, 3) again. Only the three key fields are saved and
        /// restored. If Select throws, the restore step is not reached and the new key stays on the
        /// item.
        /// </summary>
        public static bool Find(this GpsPlayerMatchSummary item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            int savedMatchId;
            int savedClubId;
            int savedPlayerId;
            item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId);

            item.SetKey(matchId, clubId, playerId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedMatchId, savedClubId, savedPlayerId);
            return false;
        }

        /// <summary>
        /// Async twin of Find with the same save, try and restore steps. The restore runs only
        /// after the awaited select has returned false.
        /// </summary>
        public static async Task<bool> FindAsync(this GpsPlayerMatchSummary item, IOrm orm, int matchId, int clubId, int playerId, bool mustBeFound, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            int savedMatchId;
            int savedClubId;
            int savedPlayerId;
            item.GetKey(out savedMatchId, out savedClubId, out savedPlayerId);

            item.SetKey(matchId, clubId, playerId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedMatchId, savedClubId, savedPlayerId);
            return false;
        }

        public static bool Select(this GpsPlayerMatchSummary item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this GpsPlayerMatchSummary item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Selects by whatever key is already on item. The table is named by a literal string here,
        /// while FindAll describes it with the metadata object instead. The field list is converted
        /// to ints, and null is passed through NullableConvertAll for the orm to interpret.
        /// </summary>
        public static bool Select(this GpsPlayerMatchSummary item, IOrm orm, bool mustBeFound, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "GpsPlayerMatchSummary", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this GpsPlayerMatchSummary item, IOrm orm, bool mustBeFound, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "GpsPlayerMatchSummary", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this GpsPlayerMatchSummary item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this GpsPlayerMatchSummary item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Returns nothing, unlike Update and InsertOrUpdate, which pass the orm's bool result
        /// straight back to the caller.
        /// </summary>
        public static void AddNew(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this GpsPlayerMatchSummary item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this GpsPlayerMatchSummary item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Writes the item's current field values by way of its RecordData and returns the orm's
        /// bool unchanged.
        /// </summary>
        public static bool Update(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this GpsPlayerMatchSummary item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this GpsPlayerMatchSummary item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Leaves the choice between insert and update entirely to the orm; this method only
        /// converts the field list and forwards the record.
        /// </summary>
        public static bool InsertOrUpdate(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this GpsPlayerMatchSummary item, IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes the row matching item's RecordData, with mustSucceed forwarded to the orm as
        /// given.
        /// </summary>
        public static bool Delete(this GpsPlayerMatchSummary item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this GpsPlayerMatchSummary item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row first. A fresh item gets only its three key
        /// fields set, and that bare item is what the orm receives.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, int clubId, int playerId, bool mustSucceed)
        {
            var item = new GpsPlayerMatchSummary();
            item.SetKey(matchId, clubId, playerId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int clubId, int playerId, bool mustSucceed)
        {
            var item = new GpsPlayerMatchSummary();
            item.SetKey(matchId, clubId, playerId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Writes the key fields in the order match, club, player. GetKey reads them back in the
        /// same order, which Find relies on to restore a saved key.
        /// </summary>
        public static void SetKey(this GpsPlayerMatchSummary item, int matchId, int clubId, int playerId)
        {
            item.MatchId = matchId;
            item.ClubId = clubId;
            item.PlayerId = playerId;
        }

        public static void GetKey(this GpsPlayerMatchSummary item, out int matchId, out int clubId, out int playerId)
        {
            matchId = item.MatchId;
            clubId = item.ClubId;
            playerId = item.PlayerId;
        }

        /// <summary>
        /// Optional parameters let callers give only the parts they need. topLimitCount defaults to
        /// -1 and distinct is fixed at false, and both are forwarded to the full overload.
        /// </summary>
        public static GpsPlayerMatchSummary[] FindAll(IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GpsPlayerMatchSummaryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the synchronous overload, this one declares no default values, so every argument
        /// must be supplied.
        /// </summary>
        public static Task<GpsPlayerMatchSummary[]> FindAllAsync(IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsPlayerMatchSummaryFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads raw records using GpsPlayerMatchSummaryMetadata.Invariant as the table
        /// description. Each returned RecordData is then wrapped in a new item through
        /// GpsPlayerMatchSummary.Create. The selected fields and the order-by fields go through the
        /// same int conversion.
        /// </summary>
        public static GpsPlayerMatchSummary[] FindAll(IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsPlayerMatchSummaryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(GpsPlayerMatchSummaryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GpsPlayerMatchSummary.Create);
        }

        public static async Task<GpsPlayerMatchSummary[]> FindAllAsync(IOrm orm, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsPlayerMatchSummaryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(GpsPlayerMatchSummaryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), GpsPlayerMatchSummary.Create);
        }

        public static int InsertAll(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps the items to their RecordData in list order and returns the orm's int result.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items, IEnumerable<GpsPlayerMatchSummaryFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Has no field-list overload, because deletion passes only the records.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<GpsPlayerMatchSummary> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Used as a method group in every field-list conversion in this class; it returns the
        /// enum's underlying int value.
        /// </summary>
        private static int CastFieldIndexToInt(GpsPlayerMatchSummaryFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Projection the batch methods use to turn an item list into the records the orm works on.
        /// </summary>
        private static RecordData GetRecordData(GpsPlayerMatchSummary item)
        {
            return item.RecordData;
        }
    }
}
