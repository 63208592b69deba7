/*
 * Extension and static helpers that move BallTrace records to and from an IOrm, passing the item's
 * RecordData plus an optional list of BallTraceFieldIndex values cast to int. Every operation has
 * a synchronous and a Task-returning twin with the same steps, and the shorter overloads only
 * forward null as the field list. A record's key is the triple of match id, period id and
 * millisecs, which SetKey writes and GetKey reads; Find uses them to try a key and put the old one
 * back on a miss. Bulk methods turn lists of items into RecordData through GetRecordData, and
 * FindAll turns the returned records back into items with BallTrace.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;
    public static class BallTraceOrm
    {
        /// <summary>
        /// Convenience overload with no field list; the null goes on to
        /// Utilities.NullableConvertAll inside Select.
        /// </summary>
        public static bool Find(this BallTrace item, IOrm orm, int matchId, int periodId, int millisecs, bool mustBeFound)
        {
            return Find(item, orm, matchId, periodId, millisecs, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this BallTrace item, IOrm orm, int matchId, int periodId, int millisecs, bool mustBeFound)
        {
            return FindAsync(item, orm, matchId, periodId, millisecs, mustBeFound, null);
        }

        /// <summary>
        /// Tries to load the record keyed (matchId, periodId, millisecs) into item. On a hit the
        /// item keeps the new key and whatever Select filled in. On a miss the earlier key is
        /// written back. For example, an item keyed (3, 1, 5000) searched for (3, 2, 1200) ends
        /// keyed (3, 2, 1200) if found, else (3, 1, 5000) again.
        /// </summary>
        public static bool Find(this BallTrace item, IOrm orm, int matchId, int periodId, int millisecs, bool mustBeFound, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            int savedMatchId;
            int savedPeriodId;
            int savedMillisecs;
            // The old key is captured first because SetKey overwrites it on the item itself.
            GetKey(item, out savedMatchId, out savedPeriodId, out savedMillisecs);
            SetKey(item, matchId, periodId, millisecs);
            // An exception from Select leaves this method before the restore below, so item then
            // keeps the searched key.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            // Only the three key fields are put back; any other values Select may have changed
            // stay as they are.
            SetKey(item, savedMatchId, savedPeriodId, savedMillisecs);
            return false;
        }

        /// <summary>
        /// Same steps as Find, awaiting SelectAsync; the key swap and the restore happen on either
        /// side of the await, so other code reading item in between sees the searched key.
        /// </summary>
        public async static Task<bool> FindAsync(this BallTrace item, IOrm orm, int matchId, int periodId, int millisecs, bool mustBeFound, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            int savedMatchId;
            int savedPeriodId;
            int savedMillisecs;
            GetKey(item, out savedMatchId, out savedPeriodId, out savedMillisecs);
            SetKey(item, matchId, periodId, millisecs);
            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            SetKey(item, savedMatchId, savedPeriodId, savedMillisecs);
            return false;
        }

        public static bool Select(this BallTrace item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this BallTrace item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }
        /// <summary>
        /// Looks up by the key already on item; fieldIndexes, when given, are cast to int before
        /// reaching orm.Select, and the literal "Trace" is passed along with them.
        /// </summary>
        public static bool Select(this BallTrace item, IOrm orm, bool mustBeFound, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Trace",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this BallTrace item, IOrm orm, bool mustBeFound, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Trace",
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this BallTrace item, IOrm orm)
        {
            AddNew(item, orm, null);
        }
        public static Task AddNewAsync(this BallTrace item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }
        /// <summary>
        /// Inserts item.RecordData, converting the optional field list the same way Select does.
        /// </summary>
        public static void AddNew(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public async static Task AddNewAsync(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this BallTrace item, IOrm orm)
        {
            return Update(item, orm, null);
        }
        public static Task<bool> UpdateAsync(this BallTrace item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }
        /// <summary>
        /// Returns orm.Update's bool unchanged.
        /// </summary>
        public static bool Update(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static bool InsertOrUpdate(this BallTrace item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        public static Task<bool> InsertOrUpdateAsync(this BallTrace item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }
        /// <summary>
        /// Same argument shape as Update; the result comes straight from orm.InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        public static Task<bool> InsertOrUpdateAsync(this BallTrace item, IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }
        /// <summary>
        /// Deletes by item.RecordData and takes no field list, unlike the other single-item writes.
        /// </summary>
        public static bool Delete(this BallTrace item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        public static Task<bool> DeleteAsync(this BallTrace item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        /// <summary>
        /// Deletes by key alone: builds a fresh BallTrace, assigns only the three key fields, and
        /// hands it to the instance Delete above.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, int periodId, int millisecs, bool mustSucceed)
        {
            var item = new BallTrace();
            SetKey(item, matchId, periodId, millisecs);
            return Delete(item, orm, mustSucceed);
        }
        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int periodId, int millisecs, bool mustSucceed)
        {
            var item = new BallTrace();
            SetKey(item, matchId, periodId, millisecs);
            return DeleteAsync(item, orm, mustSucceed);
        }
        /// <summary>
        /// Writes the three key parts onto item; Find uses it to try a key and the static Delete
        /// uses it to build a key-only item.
        /// </summary>
        public static void SetKey(this BallTrace item, int matchId, int periodId, int millisecs)
        {
            item.MatchId = matchId;
            item.PeriodId = periodId;
            item.Millisecs = millisecs;
        }
        /// <summary>
        /// Reads the key out in the same order SetKey takes it, so Find can restore exactly what it
        /// saved.
        /// </summary>
        public static void GetKey(this BallTrace item, out int matchId, out int periodId, out int millisecs)
        {
            matchId = item.MatchId;
            periodId = item.PeriodId;
            millisecs = item.Millisecs;
        }
        /// <summary>
        /// Optional parameters default to no field list, no condition, no ordering and a
        /// topLimitCount of -1, and this overload always passes false for distinct.
        /// </summary>
        public static BallTrace[] FindAll(IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<BallTraceFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike FindAll, this async overload has no default values, so all five arguments must be
        /// supplied.
        /// </summary>
        public static Task<BallTrace[]> FindAllAsync(IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<BallTraceFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        /// <summary>
        /// Reads rows described by BallTraceMetadata.Invariant, passing the field and order lists
        /// as ints and sqlCondition as given, then wraps each returned record in a BallTrace via
        /// BallTrace.Create.
        /// </summary>
        public static BallTrace[] FindAll(IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<BallTraceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm
                .ReadAll(BallTraceMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount, distinct),
                BallTrace.Create);
        }

        /// <summary>
        /// Awaits ReadAllAsync first, then converts the records with BallTrace.Create exactly as
        /// FindAll does.
        /// </summary>
        public async static Task<BallTrace[]> FindAllAsync(IOrm orm, IEnumerable<BallTraceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<BallTraceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm
                .ReadAllAsync(BallTraceMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount, distinct), BallTrace.Create);
        }

        public static int InsertAll(IOrm orm, IList<BallTrace> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<BallTrace> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        /// <summary>
        /// Maps each item to its RecordData in list order and returns the count reported by
        /// orm.InsertAll.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<BallTrace> items)
        {
            return UpdateAll(orm, items, null);
        }
        public static Task<int> UpdateAllAsync(IOrm orm, IList<BallTrace> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        /// <summary>
        /// Same mapping as InsertAll; the int comes from orm.UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<BallTrace> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<BallTrace> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Same mapping again; the int comes from orm.InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<BallTrace> items, IEnumerable<BallTraceFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Bulk deletes take no field list; only each item's RecordData is passed.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<BallTrace> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<BallTrace> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <summary>
        /// Turns an enum member into its underlying number, which is the form the orm methods take
        /// for field indexes.
        /// </summary>
        private static int CastFieldIndexToInt(BallTraceFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Method-group target for Utilities.ConvertAll in the bulk methods, returning the item's
        /// RecordData property.
        /// </summary>
        private static RecordData GetRecordData(BallTrace item)
        {
            return item.RecordData;
        }
    }
}
