/*
 * Extension and static helpers that turn operations on GpsDataMatchOffset objects into calls on an
 * IOrm. Instance operations pass the object's RecordData rather than the object itself. Each
 * database operation comes as a sync and async pair, and the shorter overloads forward to the
 * longer ones with a null field-index list. Typed GpsDataMatchOffsetFieldIndex values are cast to
 * int before they reach the orm, and list operations map each item to its RecordData first. The
 * key fields MatchId and Period are written through SetKey and read through GetKey, which Find and
 * the static Delete rely on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class GpsDataMatchOffsetOrm
    {
        /// <summary>
        /// Forwards with a null field-index list, so the choice of fields is left to the
        /// six-argument overload and the orm.
        /// </summary>
        public static bool Find(this GpsDataMatchOffset item, IOrm orm, int matchId, int period, bool mustBeFound)
        {
            return Find(item, orm, matchId, period, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this GpsDataMatchOffset item, IOrm orm, int matchId, int period, bool mustBeFound)
        {
            return FindAsync(item, orm, matchId, period, mustBeFound, null);
        }

        /// <summary>
        /// Points item at the key (matchId, period) and loads that row into it, keeping the old key
        /// so that a miss leaves the key as it was. For example, with item at (1, 1), a call to
        /// Find(orm, 7, 2, false) that finds nothing sets (7, 2), selects, then puts back (1, 1)
        /// and returns false. On a hit the new key stays in item.
        /// </summary>
        public static bool Find(this GpsDataMatchOffset item, IOrm orm, int matchId, int period, bool mustBeFound, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            int savedMatchId, savedPeriod;

            // save primary key
            GetKey(item, out savedMatchId, out savedPeriod);

            // make new primary key
            SetKey(item, matchId, period);

            // Select reads the row whose key item now holds, and its bool result alone decides
            // which branch runs.
            if (Select(item, orm, mustBeFound, fieldIndexes))
            {   // found
                return true;
            }

            // restore primary key
            SetKey(item, savedMatchId, savedPeriod);

            return false;
        }

        /// <summary>
        /// Follows the same steps as Find, with the select awaited. The key is set before the
        /// await, so item holds the new key while the query runs.
        /// </summary>
        public static async Task<bool> FindAsync(this GpsDataMatchOffset item, IOrm orm, int matchId, int period, bool mustBeFound, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            int savedMatchId, savedPeriod;

            // save primary key
            GetKey(item, out savedMatchId, out savedPeriod);

            // make new primary key
            SetKey(item, matchId, period);

            if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
            {   // found
                return true;
            }

            // restore primary key
            SetKey(item, savedMatchId, savedPeriod);

            return false;
        }

        public static bool Select(this GpsDataMatchOffset item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this GpsDataMatchOffset item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Reads into item.RecordData using the key it already holds, passing the fixed string
        /// "GpsDataMatchOffset" and the field indexes cast to int.
        /// </summary>
        public static bool Select(this GpsDataMatchOffset item, IOrm orm, bool mustBeFound, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "GpsDataMatchOffset", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this GpsDataMatchOffset item, IOrm orm, bool mustBeFound, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "GpsDataMatchOffset", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static void AddNew(this GpsDataMatchOffset item, IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static Task AddNewAsync(this GpsDataMatchOffset item, IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the record as it stands. When the shorter overload is used, its null list also
        /// goes through NullableConvertAll before reaching the orm.
        /// </summary>
        public static void AddNew(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool Update(this GpsDataMatchOffset item, IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static Task<bool> UpdateAsync(this GpsDataMatchOffset item, IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the orm's bool result unchanged; this method adds no checks of its own.
        /// </summary>
        public static bool Update(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this GpsDataMatchOffset item, IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this GpsDataMatchOffset item, IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Uses the same forwarding as Update, but calls the orm's InsertOrUpdate.
        /// </summary>
        public static bool InsertOrUpdate(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this GpsDataMatchOffset item, IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Delete takes no field-index list: the whole record is passed along with mustSucceed.
        /// </summary>
        public static bool Delete(this GpsDataMatchOffset item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this GpsDataMatchOffset item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row. A new GpsDataMatchOffset gets only MatchId and
        /// Period set, for example (12, 2), and the instance Delete sends its RecordData. Every
        /// other field keeps whatever a new instance holds.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, int period, bool mustSucceed)
        {
            GpsDataMatchOffset key = new GpsDataMatchOffset();
            SetKey(key, matchId, period);
            return Delete(key, orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int matchId, int period, bool mustSucceed)
        {
            GpsDataMatchOffset key = new GpsDataMatchOffset();
            SetKey(key, matchId, period);
            return DeleteAsync(key, orm, mustSucceed);
        }

        /// <summary>
        /// Within this class the key pair is written only here, so Find and the static Delete
        /// depend on this method setting both fields together.
        /// </summary>
        public static void SetKey(this GpsDataMatchOffset item, int matchId, int period)
        {
            item.MatchId = matchId;
            item.Period = period;
        }

        public static void GetKey(this GpsDataMatchOffset item, out int matchId, out int period)
        {
            matchId = item.MatchId;
            period = item.Period;
        }

        /// <summary>
        /// Passes every argument on with distinct set to false. Only this overload has default
        /// values; FindAllAsync below requires all five arguments, and topLimitCount defaults to -1
        /// here.
        /// </summary>
        public static GpsDataMatchOffset[] FindAll(IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GpsDataMatchOffsetFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<GpsDataMatchOffset[]> FindAllAsync(IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsDataMatchOffsetFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads raw records described by GpsDataMatchOffsetMetadata.Invariant, then wraps each one
        /// in a GpsDataMatchOffset through Create. The selected fields and the order-by fields are
        /// both cast to int, and sqlCondition is passed as given.
        /// </summary>
        public static GpsDataMatchOffset[] FindAll(IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsDataMatchOffsetFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return orm.ReadAll(GpsDataMatchOffsetMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(GpsDataMatchOffset.Create);
        }

        /// <summary>
        /// The await is wrapped in parentheses so that ConvertAll runs on the awaited records
        /// rather than on the task.
        /// </summary>
        public static async Task<GpsDataMatchOffset[]> FindAllAsync(IOrm orm, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GpsDataMatchOffsetFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return (await orm.ReadAllAsync(GpsDataMatchOffsetMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(GpsDataMatchOffset.Create);
        }

        public static int InsertAll(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Items are mapped to their RecordData in list order, and the returned count is whatever
        /// the orm reports.
        /// </summary>
        public static int InsertAll(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Uses the same mapping as InsertAll, but hands the records to the orm's UpdateAll.
        /// </summary>
        public static int UpdateAll(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Uses the same mapping as InsertAll, but hands the records to the orm's
        /// InsertOrUpdateAll.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GpsDataMatchOffset> items, IEnumerable<GpsDataMatchOffsetFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        /// <summary>
        /// Like the single-item Delete, this takes no field-index list.
        /// </summary>
        public static int DeleteAll(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<GpsDataMatchOffset> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// The orm receives the enum's numeric value, so changing the enum's values changes which
        /// field is meant.
        /// </summary>
        private static int CastFieldIndexToInt(GpsDataMatchOffsetFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Serves as the method group given to ConvertAll in each list operation.
        /// </summary>
        private static RecordData GetRecordData(GpsDataMatchOffset item)
        {
            return item.RecordData;
        }
    }
}
