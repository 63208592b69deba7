/*
 * Extension and static helpers that run create, read, update and delete calls for RankCategory
 * records through an IOrm. Each method hands the item's RecordData, or an array of RecordData
 * built from a list, to the matching IOrm call, and converts RankCategoryFieldIndex values to ints
 * on the way. The short overloads pass null field indexes and forward to the full ones, and each
 * sync method has an async twin with the same flow. Find and Delete by id write the id into the
 * item's key with SetKey before the IOrm call, since the single-item IOrm calls receive only
 * RecordData and no separate id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;


namespace DalneTor.GameAnalysis.Metadata
{
  public static class RankCategoryOrm
  {
    //-----------------------------------------------------------------------------

    // Nullable fieldIndexes means all fields.

    public static bool Find(this RankCategory item, IOrm orm, int rankCategoryId, bool mustBeFound)
    {
      return Find(item, orm, rankCategoryId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this RankCategory item, IOrm orm, int rankCategoryId, bool mustBeFound)
    {
      return FindAsync(item, orm, rankCategoryId, mustBeFound, null);
    }

    //-----------------------------------------------------------------------------

    public static bool Find(this RankCategory item, IOrm orm, int rankCategoryId, bool mustBeFound,
                            IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // The current key is saved first so a failed lookup leaves the item keyed as before: an item
      // keyed 5 that calls Find(orm, 9, false) and gets no row ends with key 5 again, while a hit
      // leaves it keyed 9.
      int savedRankCategoryId;
      item.GetKey(out savedRankCategoryId);
      // The key must be set before Select, because Select passes only the item's RecordData and
      // the table name to the IOrm, with no id argument.
      item.SetKey(rankCategoryId);

      // On success the item keeps the new key; mustBeFound and fieldIndexes go to Select
      // unchanged.
      if (item.Select(orm, mustBeFound, fieldIndexes))
        return true;
      else
      {
        item.SetKey(savedRankCategoryId);
        return false;
      }
    }

    //-----------------------------------------------------------------------------

    public static async Task<bool> FindAsync(this RankCategory item, IOrm orm, int rankCategoryId, bool mustBeFound,
                                             IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Same save, set, select and restore sequence as Find; the restore runs only after the
      // awaited SelectAsync completes, so the item carries the requested key while the query is in
      // flight.
      int savedRankCategoryId;
      item.GetKey(out savedRankCategoryId);
      item.SetKey(rankCategoryId);

      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
        return true;
      else
      {
        item.SetKey(savedRankCategoryId);
        return false;
      }
    }

    //-----------------------------------------------------------------------------

    // Nullable fieldIndexes means all fields.

    public static bool Select(this RankCategory item, IOrm orm, bool mustBeFound)
    {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this RankCategory item, IOrm orm, bool mustBeFound)
    {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    //-----------------------------------------------------------------------------

    public static bool Select(this RankCategory item, IOrm orm, bool mustBeFound,
                              IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Field indexes go through NullableConvertAll with CastFieldIndexToInt, so the IOrm receives
      // ints; the table is named by a string here, whereas FindAll describes it with
      // RankCategoryMetadata.Invariant.
      return orm.Select(item.RecordData, mustBeFound, "RankCategory",
                        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> SelectAsync(this RankCategory item, IOrm orm, bool mustBeFound,
                                         IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // The IOrm task is returned without awaiting it, so the field-index conversion runs
      // synchronously before the task exists and nothing in this method runs after the query.
      return orm.SelectAsync(item.RecordData, mustBeFound, "RankCategory",
                             Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static void AddNew(this RankCategory item, IOrm orm)
    {
      AddNew(item, orm, null);
    }

    public static Task AddNewAsync(this RankCategory item, IOrm orm)
    {
      return AddNewAsync(item, orm, null);
    }

    //-----------------------------------------------------------------------------

    public static void AddNew(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Insert gets the item's own RecordData object rather than a copy made here.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // This overload awaits instead of returning the task, so the returned task completes only
      // after the insert does.
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    // Nullable fieldIndexes means all fields.

    public static bool Update(this RankCategory item, IOrm orm)
    {
      return Update(item, orm, null);
    }

    public static Task<bool> UpdateAsync(this RankCategory item, IOrm orm)
    {
      return UpdateAsync(item, orm, null);
    }

    //-----------------------------------------------------------------------------

    public static bool Update(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // The IOrm's bool is returned unchanged; the IOrm has only the RecordData to decide which
      // row to update.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    // Nullable fieldIndexes means all fields.

    public static bool InsertOrUpdate(this RankCategory item, IOrm orm)
    {
      return InsertOrUpdate(item, orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this RankCategory item, IOrm orm)
    {
      return InsertOrUpdateAsync(item, orm, null);
    }

    //-----------------------------------------------------------------------------

    public static bool InsertOrUpdate(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Insert and update are requested in one call; the choice between them is made inside the
      // IOrm from the RecordData.
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this RankCategory item, IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static bool Delete(this RankCategory item, IOrm orm, bool mustSucceed)
    {
      // Only the RecordData and mustSucceed reach the IOrm; field indexes play no part in
      // deletion.
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this RankCategory item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    //-----------------------------------------------------------------------------

    public static bool Delete(IOrm orm, int rankCategoryId, bool mustSucceed)
    {
      // A fresh item with just the key set is enough, since Delete hands only RecordData to the
      // IOrm, so the caller need not load the row first; for example Delete(orm, 7, true) builds
      // an item keyed 7 and deletes through it.
      RankCategory item = new RankCategory();
      item.SetKey(rankCategoryId);
      return Delete(item, orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int rankCategoryId, bool mustSucceed)
    {
      RankCategory item = new RankCategory();
      // Same construction as the sync form; the task from DeleteAsync is returned without
      // awaiting.
      item.SetKey(rankCategoryId);
      return DeleteAsync(item, orm, mustSucceed);
    }

    //-----------------------------------------------------------------------------

    public static void SetKey(this RankCategory item, int rankCategoryId)
    {
      // The key is the single int RankCategoryId, and SetKey and GetKey are how Find and Delete
      // change or save it.
      item.RankCategoryId = rankCategoryId;
    }

    //-----------------------------------------------------------------------------

    public static void GetKey(this RankCategory item, out int rankCategoryId)
    {
      rankCategoryId = item.RankCategoryId;
    }

    //-----------------------------------------------------------------------------

    public static RankCategory[] FindAll(IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes = null,
                                         string sqlCondition = null, IEnumerable<RankCategoryFieldIndex> orderByFieldIndexes = null,
                                         int topLimitCount = -1)
    {
      // The short form fixes distinct to false; its optional arguments default to null and -1,
      // which reach ReadAll unchanged.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    //-----------------------------------------------------------------------------

    public static Task<RankCategory[]> FindAllAsync(
                                         IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes,
                                         string sqlCondition, IEnumerable<RankCategoryFieldIndex> orderByFieldIndexes,
                                         int topLimitCount)
    {
      // Unlike the sync form, these parameters have no defaults, so every argument must be
      // supplied.
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    //-----------------------------------------------------------------------------

    public static RankCategory[] FindAll(IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes,
                                         string sqlCondition, IEnumerable<RankCategoryFieldIndex> orderByFieldIndexes,
                                         int topLimitCount, bool distinct)
    {
      // ReadAll is given RankCategoryMetadata.Invariant to describe the table, and ConvertAll
      // wraps each RecordData it returns with RankCategory.Create to build the result array.
      return Utilities.ConvertAll(orm.ReadAll(RankCategoryMetadata.Invariant,
                                              Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                              sqlCondition,
                                              Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                              topLimitCount, distinct), RankCategory.Create);
    }

    //-----------------------------------------------------------------------------

    public static async Task<RankCategory[]> FindAllAsync(
                                               IOrm orm, IEnumerable<RankCategoryFieldIndex> fieldIndexes,
                                               string sqlCondition, IEnumerable<RankCategoryFieldIndex> orderByFieldIndexes,
                                               int topLimitCount, bool distinct)
    {
      // The await must finish before ConvertAll can wrap the records, which is why this method,
      // unlike most async wrappers here, is marked async.
      return Utilities.ConvertAll(await orm.ReadAllAsync(RankCategoryMetadata.Invariant,
                                                         Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                                                         sqlCondition,
                                                         Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                                                         topLimitCount, distinct), RankCategory.Create);
    }

    //-----------------------------------------------------------------------------

    public static int InsertAll(IOrm orm, IList<RankCategory> items)
    {
      return InsertAll(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static Task<int> InsertAllAsync(IOrm orm, IList<RankCategory> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static int InsertAll(IOrm orm, IList<RankCategory> items,
                                IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // The list is mapped to the items' RecordData objects with GetRecordData before the bulk
      // call; the int result from the IOrm is returned unchanged.
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                           Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static Task<int> InsertAllAsync(IOrm orm, IList<RankCategory> items,
                                           IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static int UpdateAll(IOrm orm, IList<RankCategory> items)
    {
      return UpdateAll(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static Task<int> UpdateAllAsync(IOrm orm, IList<RankCategory> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static int UpdateAll(IOrm orm, IList<RankCategory> items,
                                IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Same shape as InsertAll; the short form reaches here with null field indexes.
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                           Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static Task<int> UpdateAllAsync(IOrm orm, IList<RankCategory> items,
                                           IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static int InsertOrUpdateAll(IOrm orm, IList<RankCategory> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm,
                                                   IList<RankCategory> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    //-----------------------------------------------------------------------------

    public static int InsertOrUpdateAll(IOrm orm, IList<RankCategory> items,
                                        IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      // Same mapping as InsertAll, with insert or update decided per record inside the IOrm.
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                                   Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RankCategory> items,
                                                   IEnumerable<RankCategoryFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                                        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    //-----------------------------------------------------------------------------

    public static int DeleteAll(IOrm orm, IList<RankCategory> items)
    {
      // Deletion takes no field indexes, so only the RecordData array is passed.
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    //-----------------------------------------------------------------------------

    public static Task<int> DeleteAllAsync(IOrm orm, IList<RankCategory> items)
    {
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    //-----------------------------------------------------------------------------

    private static int CastFieldIndexToInt(RankCategoryFieldIndex index)
    {
      // Converter used for every field-index list in this class; the enum's numeric value is
      // passed to the IOrm unchanged.
      return (int) index;
    }

    //-----------------------------------------------------------------------------

    private static RecordData GetRecordData(RankCategory item)
    {
      // Converter for the bulk methods; returns the item's own RecordData object, not a copy.
      return item.RecordData;
    }

    //-----------------------------------------------------------------------------
  }
}
