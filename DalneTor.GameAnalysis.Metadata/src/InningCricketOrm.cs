/*
 * Extension methods that read and write InningCricket records through an IOrm by handing the
 * item's RecordData, or a list of them, to the matching orm call. Each operation comes as a sync
 * and async pair with the same logic, and shorter overloads forward null as fieldIndexes or false
 * as distinct to the full overload. Field selections and orderings are passed to the orm as ints
 * cast from InningCricketFieldIndex. A record is identified by three key values (match, team
 * batting, inning): Find writes that key into the item before selecting, and FindAll wraps each
 * record read back in a new InningCricket.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class InningCricketOrm
    {
        /// <summary>
        /// Forwards to the full Find below with null as fieldIndexes.
        /// </summary>
        public static bool Find
        (
            this InningCricket item,
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustBeFound
        )
        {
            return Find(item, orm, matchId, teamBattingId, inningId, mustBeFound, null);
        }

        /// <summary>
        /// Async twin of the overload above, forwarding null as fieldIndexes to the full FindAsync.
        /// </summary>
        public static Task<bool> FindAsync
        (
            this InningCricket item,
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustBeFound
        )
        {
            return FindAsync(item, orm, matchId, teamBattingId, inningId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record for the given key into item. The item's own key is saved first and
        /// written back only when Select returns false. For example, an item holding (1, 2, 1)
        /// asked for (5, 2, 2) that is not found ends with key (1, 2, 1) again. There is no
        /// try/finally, so if Select throws, the restore step never runs and the item keeps the
        /// requested key.
        /// </summary>
        public static bool Find
        (
            this InningCricket item,
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustBeFound,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            int savedMatchId;
            int savedTeamBattingId;
            int savedInningId;
            // The current key has to be captured before SetKey overwrites it, or a failed lookup
            // would have nothing to restore.
            GetKey(item, out savedMatchId, out savedTeamBattingId, out savedInningId);
            // Select looks the row up by whatever key the item holds, so the requested key must be
            // in place before the call.
            SetKey(item, matchId, teamBattingId, inningId);
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                // On success the item keeps the requested key along with the data Select returned.
                return true;
            }
            else
            {
                // Only the three key fields are put back; this code does not reset any other
                // fields.
                SetKey(item, savedMatchId, savedTeamBattingId, savedInningId);
                return false;
            }
        }

        /// <summary>
        /// Same save, set, select and restore sequence as Find. The restore runs only after the
        /// awaited select completes with false.
        /// </summary>
        public static async Task<bool> FindAsync
        (
            this InningCricket item,
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustBeFound,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            int savedMatchId;
            int savedTeamBattingId;
            int savedInningId;
            GetKey(item, out savedMatchId, out savedTeamBattingId, out savedInningId);
            SetKey(item, matchId, teamBattingId, inningId);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                SetKey(item, savedMatchId, savedTeamBattingId, savedInningId);
                return false;
            }
        }

        /// <summary>
        /// Selects by the key already held in the item; unlike Find it neither changes nor restores
        /// that key.
        /// </summary>
        public static bool Select(
            this InningCricket item,
            IOrm orm,
            bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(
            this InningCricket item,
            IOrm orm,
            bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the table name as the literal string "InningCricket". fieldIndexes are cast to
        /// ints one by one through NullableConvertAll with CastFieldIndexToInt.
        /// </summary>
        public static bool Select(
            this InningCricket item,
            IOrm orm,
            bool mustBeFound,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.Select
            (
                item.RecordData,
                mustBeFound,
                "InningCricket",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        /// <summary>
        /// Async form of Select with the same arguments passed to orm.SelectAsync.
        /// </summary>
        public static Task<bool> SelectAsync(
            this InningCricket item,
            IOrm orm,
            bool mustBeFound,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.SelectAsync
            (
                item.RecordData,
                mustBeFound,
                "InningCricket",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static void AddNew(
            this InningCricket item,
            IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(
            this InningCricket item,
            IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's RecordData. No result from the orm is returned to the caller, unlike
        /// Update and InsertOrUpdate.
        /// </summary>
        public static void AddNew(
            this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            orm.Insert
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static async Task AddNewAsync(
            this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static bool Update(this InningCricket item,
            IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this InningCricket item,
            IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Passes the item's RecordData and the converted field list to orm.Update and returns its
        /// bool unchanged.
        /// </summary>
        public static bool Update(this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.Update
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static Task<bool> UpdateAsync(this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.UpdateAsync
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static bool InsertOrUpdate(this InningCricket item,
            IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this InningCricket item,
            IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Same argument shape as Update; the bool comes straight from orm.InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.InsertOrUpdate
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        public static Task<bool> InsertOrUpdateAsync(this InningCricket item,
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes)
        {
            return
            orm.InsertOrUpdateAsync
            (
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
            );
        }

        /// <summary>
        /// Deletes using the item's current RecordData; mustSucceed is passed through unchanged.
        /// </summary>
        public static bool Delete
        (
            this InningCricket item,
            IOrm orm,
            bool mustSucceed
        )
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync
        (
            this InningCricket item,
            IOrm orm,
            bool mustSucceed
        )
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key alone, without the caller needing an item.
        /// </summary>
        public static bool Delete
        (
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustSucceed
        )
        {
            // Only the three key fields are filled in; every other field keeps the value a new
            // InningCricket starts with.
            var item = new InningCricket
            {
                MatchId = matchId,
                TeamBattingId = teamBattingId,
                InningId = inningId
            };
            return Delete(item, orm, mustSucceed);
        }

        /// <summary>
        /// Async form of the key-only delete; it builds the same key-only item.
        /// </summary>
        public static Task<bool> DeleteAsync
        (
            IOrm orm,
            int matchId,
            int teamBattingId,
            int inningId,
            bool mustSucceed
        )
        {
            var item = new InningCricket
            {
                MatchId = matchId,
                TeamBattingId = teamBattingId,
                InningId = inningId
            };
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// Writes the three key fields; Find calls it both to set the requested key and to restore
        /// the saved one.
        /// </summary>
        public static void SetKey(
            this InningCricket item,
            int matchId,
            int teamBattingId,
            int inningId)
        {
            item.MatchId = matchId;
            item.TeamBattingId = teamBattingId;
            item.InningId = inningId;
        }

        /// <summary>
        /// Reads the three key fields out, in the same order SetKey takes them, so the two can
        /// round-trip a key.
        /// </summary>
        public static void GetKey(
            this InningCricket item,
            out int matchId,
            out int teamBattingId,
            out int inningId)
        {
            matchId = item.MatchId;
            teamBattingId = item.TeamBattingId;
            inningId = item.InningId;
        }

        /// <summary>
        /// Forwards to the full FindAll with distinct set to false.
        /// </summary>
        public static InningCricket[] FindAll(
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes,
            string sqlCondition,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<InningCricket[]> FindAllAsync(
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes,
            string sqlCondition,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> orderByFieldIndexes,
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads rows through orm.ReadAll using InningCricketMetadata.Invariant, optional field and
        /// order-by lists, the raw sqlCondition text, topLimitCount and distinct. Each returned
        /// record is then wrapped by InningCricket.Create into the result array.
        /// </summary>
        public static InningCricket[] FindAll(
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes,
            string sqlCondition,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            return
            Utilities.ConvertAll
            (
                orm.ReadAll
                (
                    InningCricketMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                InningCricket.Create
            );
        }

        /// <summary>
        /// The read is awaited first; the conversion to InningCricket objects happens only after
        /// every record is back.
        /// </summary>
        public static async Task<InningCricket[]> FindAllAsync(
            IOrm orm,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes,
            string sqlCondition,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> orderByFieldIndexes,
            int topLimitCount,
            bool distinct)
        {
            return
            Utilities.ConvertAll
            (
                await orm.ReadAllAsync
                (
                    InningCricketMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                InningCricket.Create
            );
        }

        public static int InsertAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Maps each item to its RecordData with GetRecordData, then returns the int that
        /// orm.InsertAll reports.
        /// </summary>
        public static int InsertAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, handed to orm.UpdateAll.
        /// </summary>
        public static int UpdateAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping as InsertAll, handed to orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items,
            System.Collections.Generic.IEnumerable<InningCricketFieldIndex> fieldIndexes
        )
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Takes no field list; only the items' RecordData go to orm.DeleteAll.
        /// </summary>
        public static int DeleteAll
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync
        (
            IOrm orm,
            System.Collections.Generic.IList<InningCricket> items
        )
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// The enum's underlying value is what the orm receives as the field position.
        /// </summary>
        private static int CastFieldIndexToInt(InningCricketFieldIndex index)
        {
            return (int) index;
        }

        /// <summary>
        /// Used as a method group so ConvertAll can turn a list of items into their RecordData.
        /// </summary>
        private static RecordData GetRecordData(InningCricket item)
        {
            return item.RecordData;
        }
    }
}
