/*
 * Gives SummarySecs records their database operations as extension and static methods. Each method
 * hands the record's RecordData to an IOrm and returns what the IOrm returns. A record is
 * identified by six key values (matchId, clubId, periodId, summaryType, zoneId, fiveMins), written
 * and read through SetKey and GetKey. Every operation comes in a synchronous and an awaitable form
 * with the same steps, and many have shorter overloads that pass null for fieldIndexes.
 * Field-index enums become plain Int32 values before reaching the IOrm, and batch methods turn
 * lists of records into lists of RecordData first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public static class SummarySecsOrm
  {
    public static Boolean Find(this SummarySecs item, IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustBeFound)
    {
      return item.Find(orm, matchId, clubId, periodId, summaryType, zoneId, fiveMins, mustBeFound, null);
    }

    public static Task<Boolean> FindAsync(this SummarySecs item, IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustBeFound)
    {
      return item.FindAsync(orm, matchId, clubId, periodId, summaryType, zoneId, fiveMins, mustBeFound, null);
    }

    /// <summary>
    /// Points item at the requested key and reads that row into it, returning true and keeping the
    /// new key when Select succeeds. When Select returns false, the previous key is written back,
    /// so item keeps its old identity after a failed lookup. For example, an item keyed on MatchId
    /// 5 that is searched for match 7 and not found still reports MatchId 5. This method restores
    /// only the six key fields.
    /// </summary>
    public static Boolean Find(this SummarySecs item, IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustBeFound, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      Int32 savedMatchId;
      Int32 savedClubId;
      Int32 savedPeriodId;
      SummarySecsType savedSummaryType;
      Int32 savedZoneId;
      Int32 savedFiveMins;
      // Select receives no key arguments, only item's RecordData, so the new key must be set on
      // item first, and the old one must be captured before SetKey overwrites it.
      item.GetKey(out savedMatchId, out savedClubId, out savedPeriodId, out savedSummaryType, out savedZoneId, out savedFiveMins);
      item.SetKey(matchId, clubId, periodId, summaryType, zoneId, fiveMins);
      // mustBeFound passes straight through to the IOrm; if Select throws instead of returning
      // false, the restore below is skipped and item keeps the requested key.
      if (item.Select(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(savedMatchId, savedClubId, savedPeriodId, savedSummaryType, savedZoneId, savedFiveMins);
      return false;
    }

    /// <summary>
    /// Same steps as the synchronous Find; the key restore happens only after the awaited
    /// SelectAsync completes with false.
    /// </summary>
    public static async Task<Boolean> FindAsync(this SummarySecs item, IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustBeFound, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      Int32 savedMatchId;
      Int32 savedClubId;
      Int32 savedPeriodId;
      SummarySecsType savedSummaryType;
      Int32 savedZoneId;
      Int32 savedFiveMins;
      item.GetKey(out savedMatchId, out savedClubId, out savedPeriodId, out savedSummaryType, out savedZoneId, out savedFiveMins);
      item.SetKey(matchId, clubId, periodId, summaryType, zoneId, fiveMins);
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(savedMatchId, savedClubId, savedPeriodId, savedSummaryType, savedZoneId, savedFiveMins);
      return false;
    }

    public static Boolean Select(this SummarySecs item, IOrm orm, Boolean mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }

    public static Task<Boolean> SelectAsync(this SummarySecs item, IOrm orm, Boolean mustBeFound)
    {
      return item.SelectAsync(orm, mustBeFound, null);
    }

    /// <summary>
    /// Reads into item's own RecordData from the table named "SummarySecs". When fieldIndexes is
    /// given, CastFieldIndexToInt converts it element by element to Int32.
    /// </summary>
    public static Boolean Select(this SummarySecs item, IOrm orm, Boolean mustBeFound, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.Select(item.RecordData, mustBeFound, "SummarySecs", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Boolean> SelectAsync(this SummarySecs item, IOrm orm, Boolean mustBeFound, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound, "SummarySecs", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static void AddNew(this SummarySecs item, IOrm orm)
    {
      item.AddNew(orm, null);
    }

    public static Task AddNewAsync(this SummarySecs item, IOrm orm)
    {
      return item.AddNewAsync(orm, null);
    }

    public static void AddNew(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      // Inserts item's RecordData; unlike Update and InsertOrUpdate, this call returns no result
      // to the caller.
      orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Boolean Update(this SummarySecs item, IOrm orm)
    {
      return item.Update(orm, null);
    }

    public static Task<Boolean> UpdateAsync(this SummarySecs item, IOrm orm)
    {
      return item.UpdateAsync(orm, null);
    }

    public static Boolean Update(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Boolean> UpdateAsync(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Boolean InsertOrUpdate(this SummarySecs item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, null);
    }

    public static Task<Boolean> InsertOrUpdateAsync(this SummarySecs item, IOrm orm)
    {
      return item.InsertOrUpdateAsync(orm, null);
    }

    public static Boolean InsertOrUpdate(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Boolean> InsertOrUpdateAsync(this SummarySecs item, IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Boolean Delete(this SummarySecs item, IOrm orm, Boolean mustSucceed)
    {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<Boolean> DeleteAsync(this SummarySecs item, IOrm orm, Boolean mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by key without loading the row first: a fresh SummarySecs gets only its six key
    /// fields set, and its RecordData then goes through the instance Delete.
    /// </summary>
    public static Boolean Delete(IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustSucceed)
    {
      var item = new SummarySecs();
      item.SetKey(matchId, clubId, periodId, summaryType, zoneId, fiveMins);
      return item.Delete(orm, mustSucceed);
    }

    public static Task<Boolean> DeleteAsync(IOrm orm, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins, Boolean mustSucceed)
    {
      var item = new SummarySecs();
      item.SetKey(matchId, clubId, periodId, summaryType, zoneId, fiveMins);
      return item.DeleteAsync(orm, mustSucceed);
    }

    /// <summary>
    /// SetKey and GetKey take the six key parts in the same order, which Find relies on when it
    /// saves the key and puts it back.
    /// </summary>
    public static void SetKey(this SummarySecs item, Int32 matchId, Int32 clubId, Int32 periodId, SummarySecsType summaryType, Int32 zoneId, Int32 fiveMins)
    {
      item.MatchId = matchId;
      item.ClubId = clubId;
      item.PeriodId = periodId;
      item.SummaryType = summaryType;
      item.ZoneId = zoneId;
      item.FiveMins = fiveMins;
    }

    public static void GetKey(this SummarySecs item, out Int32 matchId, out Int32 clubId, out Int32 periodId, out SummarySecsType summaryType, out Int32 zoneId, out Int32 fiveMins)
    {
      matchId = item.MatchId;
      clubId = item.ClubId;
      periodId = item.PeriodId;
      summaryType = item.SummaryType;
      zoneId = item.ZoneId;
      fiveMins = item.FiveMins;
    }

    /// <summary>
    /// Default arguments let callers pass only what they need, and this overload always asks for
    /// non-distinct rows. How sqlCondition and the default topLimitCount of -1 are handled is up to
    /// IOrm.ReadAll.
    /// </summary>
    public static SummarySecs[] FindAll(IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes = null, String sqlCondition = null, IEnumerable<SummarySecsFieldIndex> orderByFieldIndexes = null, Int32 topLimitCount = -1)
    {
      return SummarySecsOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false /* distinct */);
    }

    /// <summary>
    /// Unlike the synchronous FindAll, this overload declares no default values, so all five
    /// settings must be passed.
    /// </summary>
    public static Task<SummarySecs[]> FindAllAsync(IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SummarySecsFieldIndex> orderByFieldIndexes, Int32 topLimitCount)
    {
      return SummarySecsOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false /* distinct */);
    }

    /// <summary>
    /// Reads rows described by SummarySecsMetadata.Invariant, passing the field and order-by lists
    /// as Int32 indexes. Each returned RecordData is then wrapped in a SummarySecs through
    /// SummarySecs.Create.
    /// </summary>
    public static SummarySecs[] FindAll(IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SummarySecsFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
    {
      IEnumerable<RecordData> recordDatas = orm.ReadAll(SummarySecsMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
      return recordDatas.ConvertAll(SummarySecs.Create);
    }

    public static async Task<SummarySecs[]> FindAllAsync(IOrm orm, IEnumerable<SummarySecsFieldIndex> fieldIndexes, String sqlCondition, IEnumerable<SummarySecsFieldIndex> orderByFieldIndexes, Int32 topLimitCount, Boolean distinct)
    {
      IEnumerable<RecordData> recordDatas = await orm.ReadAllAsync(SummarySecsMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
      return recordDatas.ConvertAll(SummarySecs.Create);
    }

    public static Int32 InsertAll(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.InsertAll(orm, items, null);
    }

    public static Task<Int32> InsertAllAsync(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Each item contributes its RecordData through GetRecordData, and the Int32 the IOrm returns
    /// is passed back unchanged.
    /// </summary>
    public static Int32 InsertAll(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Int32> InsertAllAsync(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Int32 UpdateAll(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.UpdateAll(orm, items, null);
    }

    public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.UpdateAllAsync(orm, items, null);
    }

    public static Int32 UpdateAll(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Int32> UpdateAllAsync(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Int32 InsertOrUpdateAll(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.InsertOrUpdateAll(orm, items, null);
    }

    public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SummarySecs> items)
    {
      return SummarySecsOrm.InsertOrUpdateAllAsync(orm, items, null);
    }

    public static Int32 InsertOrUpdateAll(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<Int32> InsertOrUpdateAllAsync(IOrm orm, IList<SummarySecs> items, IEnumerable<SummarySecsFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    /// <summary>
    /// Unlike the other batch operations, DeleteAll takes no field list; each item's RecordData
    /// goes to the IOrm as is.
    /// </summary>
    public static Int32 DeleteAll(IOrm orm, IList<SummarySecs> items)
    {
      return orm.DeleteAll(items.ConvertAll(GetRecordData));
    }

    public static Task<Int32> DeleteAllAsync(IOrm orm, IList<SummarySecs> items)
    {
      return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
    }

    /// <summary>
    /// Converts a field-index enum member to its underlying integer, the form every IOrm call in
    /// this class takes for field lists. For example, a member whose value is 3 becomes 3.
    /// </summary>
    private static Int32 CastFieldIndexToInt(SummarySecsFieldIndex index)
    {
      return (Int32)index;
    }

    /// <summary>
    /// Used as a method group with ConvertAll, so batch calls hand the IOrm RecordData rather than
    /// SummarySecs objects.
    /// </summary>
    private static RecordData GetRecordData(SummarySecs item)
    {
      return item.RecordData;
    }
  }
}
