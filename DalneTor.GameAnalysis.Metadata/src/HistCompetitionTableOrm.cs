using DalneTor.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

using Int = System.Int32;
using Boolean = System.Boolean;
using String = System.String;
using System;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class HistCompetitionTableOrm
	{
        ///////////////////////////////////////////////////
        #region Common Usage
        ///////////////////////////////////////////////////

        public static Boolean Find(this HistCompetitionTable item, IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustBeFound)
        {
            return item.Find(orm, seasonId, seriesId, poolId, roundId, clubId, mustBeFound, null);
        }

        public static async Task<Boolean> FindAsync(this HistCompetitionTable item, IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustBeFound)
        {
            return await item.FindAsync(orm, seasonId, seriesId, poolId, roundId, clubId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record with the given key into the item. If it is not found, the item's
        /// previous key is put back so it still refers to the record it held before. Other fields
        /// may still have been changed by the failed select.
        /// </summary>
        public static Boolean Find(this HistCompetitionTable item, IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustBeFound, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            Int savedSeasonId, savedSeriesId, savedPoolId, savedRoundId, savedClubId;
            // The current key is read before it is overwritten so that it can be restored.
            item.GetKey(out savedSeasonId, out savedSeriesId, out savedPoolId, out savedRoundId, out savedClubId);
            item.SetKey(seasonId, seriesId, poolId, roundId, clubId);
            var found = item.Select(orm, mustBeFound, fieldIndexes);
            // On success the new key is kept, matching the row that was just loaded.
            if (!found)
            {
                item.SetKey(savedSeasonId, savedSeriesId, savedPoolId, savedRoundId, savedClubId);
            }
            return found;
        }


        /// <summary>
        /// Async form of Find with the same rule: the previous key is restored only when no row
        /// matches.
        /// </summary>
        public static async Task<Boolean> FindAsync(this HistCompetitionTable item, IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustBeFound, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            Int savedSeasonId, savedSeriesId, savedPoolId, savedRoundId, savedClubId;
            item.GetKey(out savedSeasonId, out savedSeriesId, out savedPoolId, out savedRoundId, out savedClubId);
            item.SetKey(seasonId, seriesId, poolId, roundId, clubId);
            var found = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
            if (!found)
            {
                item.SetKey(savedSeasonId, savedSeriesId, savedPoolId, savedRoundId, savedClubId);
            }
            return found;
        }

        // caller should ensure that the key fields are set
        public static Boolean Select(this HistCompetitionTable item, IOrm orm, Boolean mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        // caller should ensure that the key fields are set
        public static async Task<Boolean> SelectAsync(this HistCompetitionTable item, IOrm orm, Boolean mustBeFound)
        {
            return await item.SelectAsync(orm, mustBeFound, null);
        }

        // caller should ensure that the key fields are set
        public static Boolean Select(this HistCompetitionTable item, IOrm orm, Boolean mustBeFound, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "HistCompetitionTable", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the key fields are set
        public static Task<Boolean> SelectAsync(this HistCompetitionTable item, IOrm orm, Boolean mustBeFound, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "HistCompetitionTable", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the mandatory fields are set
        public static void AddNew(this HistCompetitionTable item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        // caller should ensure that the mandatory fields are set
        public static async Task AddNewAsync(this HistCompetitionTable item, IOrm orm)
        {
            await item.AddNewAsync(orm, null);
        }

        // caller should ensure that the mandatory fields are set
        public static void AddNew(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the mandatory fields are set
        public static async Task AddNewAsync(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the key fields are set
        public static Boolean Update(this HistCompetitionTable item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        // caller should ensure that the key fields are set
        public static Task<Boolean> UpdateAsync(this HistCompetitionTable item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        // caller should ensure that the key fields are set
        public static Boolean Update(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the key fields are set
        public static Task<Boolean> UpdateAsync(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the mandatory fields are set
        public static Boolean InsertOrUpdate(this HistCompetitionTable item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        // caller should ensure that the mandatory fields are set
        public static Task<Boolean> InsertOrUpdateAsync(this HistCompetitionTable item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        // caller should ensure that the mandatory fields are set
        public static Boolean InsertOrUpdate(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the mandatory fields are set
        public static Task<Boolean> InsertOrUpdateAsync(this HistCompetitionTable item, IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // caller should ensure that the key fields are set
        public static Boolean Delete(this HistCompetitionTable item, IOrm orm, Boolean mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        // caller should ensure that the key fields are set
        public static Task<Boolean> DeleteAsync(this HistCompetitionTable item, IOrm orm, Boolean mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        // delete the record whose id value(s) equal to the specified value(s)
        public static Boolean Delete(IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustSucceed)
        {
            var item = new HistCompetitionTable();
            item.SetKey(seasonId, seriesId, poolId, roundId, clubId);
            return item.Delete(orm, mustSucceed);
        }

        // delete the record whose id value(s) equal to the specified value(s)
        public static Task<Boolean> DeleteAsync(IOrm orm, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId, Boolean mustSucceed)
        {
            var item = new HistCompetitionTable();
            item.SetKey(seasonId, seriesId, poolId, roundId, clubId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        // to set and get the key fields for use with find/refresh etc

        public static void SetKey(this HistCompetitionTable item, Int seasonId, Int seriesId, Int poolId, Int roundId, Int clubId)
        {
            item.SeasonId = seasonId;
            item.SeriesId = seriesId;
            item.PoolId = poolId;
            item.RoundId = roundId;
            item.ClubId = clubId;
        }

        /// <summary>
        /// Returns the key in the same order that SetKey takes, so the two can round-trip.
        /// </summary>
        public static void GetKey(this HistCompetitionTable item, out Int seasonId, out Int seriesId, out Int poolId, out Int roundId, out Int clubId)
        {
            seasonId = item.SeasonId;
            seriesId = item.SeriesId;
            poolId = item.PoolId;
            roundId = item.RoundId;
            clubId = item.ClubId;
        }

        ///////////////////////////////////////////////////
        #region Finder Methods

        // fieldIndexes: determines which field values to read from the database, and populate in the returned object
        //
        // sqlCondition: determines which records match the finder
        //      It is a partial SQL statement subsequent to the WHERE of a normal SQL Select.
        //
        // topLimit: this optional parameter limits the total number of records to be returned.
        //		It can be used in conjunction with orderBy to return just a single record,
        //		being the "first" according to that order.
        //
        // distinct: this optional parameter excludes duplicate records from the result
        //
        public static HistCompetitionTable[] FindAll(IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<HistCompetitionTableFieldIndex> orderByFieldIndexes, Int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<HistCompetitionTable[]> FindAllAsync(IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<HistCompetitionTableFieldIndex> orderByFieldIndexes, Int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// A null fieldIndexes or orderByFieldIndexes is passed to the ORM as null rather than as
        /// an empty list. sqlCondition is inserted as raw SQL after WHERE.
        /// </summary>
        public static HistCompetitionTable[] FindAll(IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<HistCompetitionTableFieldIndex> orderByFieldIndexes, Int topLimitCount, Boolean distinct)
        {
            // Each returned RecordData is wrapped in a new HistCompetitionTable, so the resulting
            // array has one item per row read.
            return orm.ReadAll(HistCompetitionTableMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)
                      .ConvertAll(HistCompetitionTable.Create);
        }

        public static async Task<HistCompetitionTable[]> FindAllAsync(IOrm orm, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<HistCompetitionTableFieldIndex> orderByFieldIndexes, Int topLimitCount, Boolean distinct)
        {
            return (await orm.ReadAllAsync(HistCompetitionTableMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct))
                      .ConvertAll(HistCompetitionTable.Create);
        }

        #endregion

        ///////////////////////////////////////////////////
        #region Bulk Operations

        // return the number of records inserted
        public static Int InsertAll(IOrm orm, IList<HistCompetitionTable> items)
        {
            return InsertAll(orm, items, null);
        }

        // return the number of records inserted
        public static Task<Int> InsertAllAsync(IOrm orm, IList<HistCompetitionTable> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        // return the number of records inserted
        public static Int InsertAll(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records inserted
        public static Task<Int> InsertAllAsync(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records updated
        public static Int UpdateAll(IOrm orm, IList<HistCompetitionTable> items)
        {
            return UpdateAll(orm, items, null);
        }

        // return the number of records updated
        public static Task<Int> UpdateAllAsync(IOrm orm, IList<HistCompetitionTable> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        // return the number of records updated
        public static Int UpdateAll(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records updated
        public static Task<Int> UpdateAllAsync(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records inserted or updated
        public static Int InsertOrUpdateAll(IOrm orm, IList<HistCompetitionTable> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        // return the number of records inserted or updated
        public static Task<Int> InsertOrUpdateAllAsync(IOrm orm, IList<HistCompetitionTable> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        // return the number of records inserted or updated
        public static Int InsertOrUpdateAll(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records inserted or updated
        public static Task<Int> InsertOrUpdateAllAsync(IOrm orm, IList<HistCompetitionTable> items, IEnumerable<HistCompetitionTableFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }

        // return the number of records deleted
        public static Int DeleteAll(IOrm orm, IList<HistCompetitionTable> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        // return the number of records deleted
        public static Task<Int> DeleteAllAsync(IOrm orm, IList<HistCompetitionTable> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }
        #endregion



        /// <summary>
        /// Valid because HistCompetitionTableFieldIndex values are the field positions in the
        /// metadata array, which is what the ORM expects.
        /// </summary>
        private static Int CastFieldIndexToInt(HistCompetitionTableFieldIndex index)
        {
            return (Int)index;
        }

        /// <summary>
        /// Method group used by ConvertAll to pass each item's record data to the bulk ORM calls.
        /// </summary>
        private static RecordData GetRecordData(HistCompetitionTable item)
        {
            return item.RecordData;
        }

	}
}
