/*
 * Extension and static helpers that run record operations for StrikerStatsCricket by handing its
 * RecordData to an IOrm. The record's key is four ints (player, match, team, inning), written and
 * read through SetKey and GetKey. Most operations come as a sync and async pair, and the shorter
 * overloads pass null for the field indexes. Field-index enums are turned into int lists with
 * Utils.NullableConvertAll before they reach the ORM, and batch methods turn item lists into
 * RecordData lists. Find writes the requested key onto the caller's item and puts the previous key
 * back only when the select returns false.
 */
using DalneTor.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utils = DalneTor.GameAnalysis.Metadata.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class StrikerStatsCricketOrm
    {
        /// <summary>
        /// Shorter overload that forwards null as the field index list to the full Find.
        /// </summary>
        public static bool Find(this StrikerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound)
        {
            return Find(item, orm, playerId, matchId, teamId, inningId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this StrikerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound)
        {
            return FindAsync(item, orm, playerId, matchId, teamId, inningId, mustBeFound, null);
        }

        /// <summary>
        /// Loads a record by key into this same item. It saves the item's current key, writes the
        /// requested key, then runs Select, which reads the item's RecordData. Example: the item
        /// holds key (1,2,3,4) and Find is called with (7,8,9,1). If Select returns true, the item
        /// keeps (7,8,9,1). If it returns false, the item goes back to (1,2,3,4). Only the four key
        /// fields are saved and restored.
        /// </summary>
        public static bool Find(this StrikerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            int savedPlayerId;
            int savedMatchId;
            int savedTeamId;
            int savedInningId;

            // The old key must be captured before SetKey overwrites the same four properties.
            item.GetKey(out savedPlayerId, out savedMatchId, out savedTeamId, out savedInningId);
            item.SetKey(playerId, matchId, teamId, inningId);

            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            // This is reached only on a false result. If Select throws, control leaves before this
            // line and the item keeps the requested key.
            item.SetKey(savedPlayerId, savedMatchId, savedTeamId, savedInningId);
            return false;
        }

        /// <summary>
        /// Async twin of Find with the same save, set and restore order. The restore runs after the
        /// awaited select completes. A faulted select task rethrows at the await, so the restore is
        /// skipped.
        /// </summary>
        public static async Task<bool> FindAsync(this StrikerStatsCricket item, IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustBeFound, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            int savedPlayerId;
            int savedMatchId;
            int savedTeamId;
            int savedInningId;

            item.GetKey(out savedPlayerId, out savedMatchId, out savedTeamId, out savedInningId);
            item.SetKey(playerId, matchId, teamId, inningId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }

            item.SetKey(savedPlayerId, savedMatchId, savedTeamId, savedInningId);
            return false;
        }

        /// <summary>
        /// Shorter overload that forwards null field indexes.
        /// </summary>
        public static bool Select(this StrikerStatsCricket item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this StrikerStatsCricket item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the item's RecordData, the mustBeFound flag, the literal record name
        /// "StrikerStatsCricket" and the converted field list to the ORM, and returns the ORM's
        /// bool unchanged.
        /// </summary>
        public static bool Select(this StrikerStatsCricket item, IOrm orm, bool mustBeFound, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "StrikerStatsCricket", Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Same arguments as Select, returning the ORM's task directly without awaiting it.
        /// </summary>
        public static Task<bool> SelectAsync(this StrikerStatsCricket item, IOrm orm, bool mustBeFound, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "StrikerStatsCricket", Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this StrikerStatsCricket item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this StrikerStatsCricket item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData and returns nothing, so any result from orm.Insert is not
        /// surfaced to the caller.
        /// </summary>
        public static void AddNew(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits the ORM insert so that a fault surfaces through the returned task.
        /// </summary>
        public static async Task AddNewAsync(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this StrikerStatsCricket item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this StrikerStatsCricket item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the ORM's bool from Update as is. The optional field list is converted to ints
        /// exactly as for Select and Insert.
        /// </summary>
        public static bool Update(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this StrikerStatsCricket item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this StrikerStatsCricket item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Delegates to the ORM's single InsertOrUpdate call rather than choosing between Update
        /// and AddNew here.
        /// </summary>
        public static bool InsertOrUpdate(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this StrikerStatsCricket item, IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the item's RecordData. mustSucceed goes straight to the ORM and no field list
        /// is involved.
        /// </summary>
        public static bool Delete(this StrikerStatsCricket item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this StrikerStatsCricket item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Keyed delete without a loaded item. It builds a fresh StrikerStatsCricket, sets only the
        /// four key fields, and reuses the instance Delete.
        /// </summary>
        public static bool Delete(IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustSucceed)
        {
            var item = new StrikerStatsCricket();
            item.SetKey(playerId, matchId, teamId, inningId);
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async keyed delete that returns the instance DeleteAsync task directly.
        /// </summary>
        public static Task<bool> DeleteAsync(IOrm orm, int playerId, int matchId, int teamId, int inningId, bool mustSucceed)
        {
            var item = new StrikerStatsCricket();
            item.SetKey(playerId, matchId, teamId, inningId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// Writes the four key properties that Find and the keyed Delete rely on. The argument
        /// order must match GetKey so that a saved key is restored to the same fields.
        /// </summary>
        public static void SetKey(this StrikerStatsCricket item, int playerId, int matchId, int teamId, int inningId)
        {
            item.PlayerId = playerId;
            item.MatchId = matchId;
            item.TeamId = teamId;
            item.InningId = inningId;
        }

        /// <summary>
        /// Copies the four key properties out in the same order SetKey takes them. Find uses this
        /// pair to save and restore the key.
        /// </summary>
        public static void GetKey(this StrikerStatsCricket item, out int playerId, out int matchId, out int teamId, out int inningId)
        {
            playerId = item.PlayerId;
            matchId = item.MatchId;
            teamId = item.TeamId;
            inningId = item.InningId;
        }

        /// <summary>
        /// Convenience overload with defaults: no field list, no condition, no ordering,
        /// topLimitCount -1 and distinct false. All of these are passed through unchanged to the
        /// full FindAll.
        /// </summary>
        public static StrikerStatsCricket[] FindAll(IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<StrikerStatsCricketFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync overload, this one declares no default values, so callers must supply
        /// all five arguments.
        /// </summary>
        public static Task<StrikerStatsCricket[]> FindAllAsync(IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StrikerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through the ORM using StrikerStatsCricketMetadata.Invariant. Both the
        /// selected fields and the order-by fields are converted to ints, and sqlCondition,
        /// topLimitCount and distinct go through as given. Each returned record is then wrapped by
        /// StrikerStatsCricket.Create into the result array.
        /// </summary>
        public static StrikerStatsCricket[] FindAll(IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StrikerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utils.ConvertAll(
                orm.ReadAll(StrikerStatsCricketMetadata.Invariant, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utils.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                StrikerStatsCricket.Create);
        }

        /// <summary>
        /// Awaits the ORM read first, then converts the records with StrikerStatsCricket.Create, as
        /// the sync version does.
        /// </summary>
        public static async Task<StrikerStatsCricket[]> FindAllAsync(IOrm orm, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StrikerStatsCricketFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utils.ConvertAll(
                await orm.ReadAllAsync(StrikerStatsCricketMetadata.Invariant, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utils.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                StrikerStatsCricket.Create);
        }

        public static int InsertAll(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Projects each item to its RecordData with GetRecordData and hands the whole list to the
        /// ORM in one call. The int returned is the ORM's own count.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Shorter overload that forwards null field indexes.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch update with the same RecordData projection and field conversion as InsertAll,
        /// returning the ORM's int.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Batch insert-or-update. Items are projected to RecordData in list order before the
        /// single ORM call.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<StrikerStatsCricket> items, IEnumerable<StrikerStatsCricketFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Batch delete by RecordData. As with single Delete, no field list is passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return orm.DeleteAll(Utils.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<StrikerStatsCricket> items)
        {
            return orm.DeleteAllAsync(Utils.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Converter used for both the field list and the order-by list. It yields the enum's int
        /// value, which is the form the ORM receives.
        /// </summary>
        static int CastFieldIndexToInt(StrikerStatsCricketFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Converter passed to Utils.ConvertAll so that batch methods hand the ORM each item's
        /// RecordData rather than the wrapper objects.
        /// </summary>
        static RecordData GetRecordData(StrikerStatsCricket item)
        {
            return item.RecordData;
        }
    }
}
