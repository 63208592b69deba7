/*
 * Extension and static helpers connect RegionDescendant objects to an IOrm, in synchronous and
 * Task-returning forms. Each single-item operation hands the item's RecordData, and optionally a
 * field list, to the matching IOrm call. Overloads without a field list forward null, and each
 * RegionDescendantFieldIndex list is cast to ints through CastFieldIndexToInt before it reaches
 * the IOrm. Lookups and deletes by key first write RegionId and DescendantId onto an item with
 * SetKey. FindAll and the batch methods convert between RegionDescendant and RecordData with
 * RegionDescendant.Create and GetRecordData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  public static class RegionDescendantOrm
  {
    /// <summary>
    /// Forwards a null field list, so which columns are read is left to IOrm.Select.
    /// </summary>
    public static bool Find(this RegionDescendant item, IOrm orm, int regionId, int descendantId, bool mustBeFound)
    {
      return Find(item, orm, regionId, descendantId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this RegionDescendant item, IOrm orm, int regionId, int descendantId, bool mustBeFound)
    {
      return FindAsync(item, orm, regionId, descendantId, mustBeFound, null);
    }

    /// <summary>
    /// Loads the record keyed by regionId and descendantId into item. Select receives only
    /// item.RecordData, so the key must be on the item first; the current key is saved before it is
    /// overwritten. For example, an item keyed (3, 8) asked for (5, 9) keeps (5, 9) when Select
    /// returns true, and is set back to (3, 8) when it returns false.
    /// </summary>
    public static bool Find(this RegionDescendant item, IOrm orm, int regionId, int descendantId, bool mustBeFound, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      int existingRegionId;
      int existingDescendantId;
      GetKey(item, out existingRegionId, out existingDescendantId);

      SetKey(item, regionId, descendantId);

      if (Select(item, orm, mustBeFound, fieldIndexes))
      {
        return true;
      }

      // Only a false result reaches this line; it puts the caller's key back so a failed lookup
      // does not leave the requested key on the item.
      SetKey(item, existingRegionId, existingDescendantId);
      return false;
    }

    /// <summary>
    /// Same save, set and restore order as Find, with the restore done after the awaited
    /// SelectAsync completes with false.
    /// </summary>
    public static async Task<bool> FindAsync(this RegionDescendant item, IOrm orm, int regionId, int descendantId, bool mustBeFound, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      int existingRegionId;
      int existingDescendantId;
      GetKey(item, out existingRegionId, out existingDescendantId);

      SetKey(item, regionId, descendantId);

      if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
      {
        return true;
      }

      SetKey(item, existingRegionId, existingDescendantId);
      return false;
    }

    public static bool Select(this RegionDescendant item, IOrm orm, bool mustBeFound)
    {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this RegionDescendant item, IOrm orm, bool mustBeFound)
    {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// The item's RecordData, the name "RegionDescendant" and the int-cast field indexes go to
    /// IOrm.Select, and its bool result is returned unchanged.
    /// </summary>
    public static bool Select(this RegionDescendant item, IOrm orm, bool mustBeFound, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.Select(item.RecordData, mustBeFound, "RegionDescendant", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> SelectAsync(this RegionDescendant item, IOrm orm, bool mustBeFound, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound, "RegionDescendant", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static void AddNew(this RegionDescendant item, IOrm orm)
    {
      AddNew(item, orm, null);
    }

    public static Task AddNewAsync(this RegionDescendant item, IOrm orm)
    {
      return AddNewAsync(item, orm, null);
    }

    /// <summary>
    /// Inserts the item's RecordData; the field list, null or not, passes through
    /// NullableConvertAll before the Insert call.
    /// </summary>
    public static void AddNew(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool Update(this RegionDescendant item, IOrm orm)
    {
      return Update(item, orm, null);
    }

    public static Task<bool> UpdateAsync(this RegionDescendant item, IOrm orm)
    {
      return UpdateAsync(item, orm, null);
    }

    public static bool Update(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool InsertOrUpdate(this RegionDescendant item, IOrm orm)
    {
      return InsertOrUpdate(item, orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this RegionDescendant item, IOrm orm)
    {
      return InsertOrUpdateAsync(item, orm, null);
    }

    /// <summary>
    /// The result is whatever IOrm.InsertOrUpdate returns for this record.
    /// </summary>
    public static bool InsertOrUpdate(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this RegionDescendant item, IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// mustSucceed goes unchanged to IOrm.Delete; no field list is involved in deletes.
    /// </summary>
    public static bool Delete(this RegionDescendant item, IOrm orm, bool mustSucceed)
    {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this RegionDescendant item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by key without a loaded item. A fresh RegionDescendant gets only RegionId and
    /// DescendantId through SetKey, and its RecordData is what IOrm.Delete receives.
    /// </summary>
    public static bool Delete(IOrm orm, int regionId, int descendantId, bool mustSucceed)
    {
      var temp = new RegionDescendant();
      SetKey(temp, regionId, descendantId);
      return Delete(temp, orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int regionId, int descendantId, bool mustSucceed)
    {
      var temp = new RegionDescendant();
      SetKey(temp, regionId, descendantId);
      return DeleteAsync(temp, orm, mustSucceed);
    }

    /// <summary>
    /// Writes both key parts together; Find, FindAsync, Delete and DeleteAsync all use it to place
    /// a key on an item.
    /// </summary>
    public static void SetKey(this RegionDescendant item, int regionId, int descendantId)
    {
      item.RegionId = regionId;
      item.DescendantId = descendantId;
    }

    /// <summary>
    /// Read counterpart of SetKey, used by Find and FindAsync to remember the key before
    /// overwriting it.
    /// </summary>
    public static void GetKey(this RegionDescendant item, out int regionId, out int descendantId)
    {
      regionId = item.RegionId;
      descendantId = item.DescendantId;
    }

    /// <summary>
    /// The optional arguments default to null field lists, a null sqlCondition, a topLimitCount of
    /// -1 and distinct set to false. The async overload below takes the same parameters but gives
    /// them no defaults.
    /// </summary>
    public static RegionDescendant[] FindAll(IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<RegionDescendantFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static Task<RegionDescendant[]> FindAllAsync(IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RegionDescendantFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// ReadAll is given RegionDescendantMetadata.Invariant to describe the table. Each record it
    /// returns is turned into a RegionDescendant by RegionDescendant.Create, and the results come
    /// back as an array.
    /// </summary>
    public static RegionDescendant[] FindAll(IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RegionDescendantFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      return Utilities.ConvertAll(orm.ReadAll(RegionDescendantMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), RegionDescendant.Create);
    }

    public static async Task<RegionDescendant[]> FindAllAsync(IOrm orm, IEnumerable<RegionDescendantFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<RegionDescendantFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      return Utilities.ConvertAll(await orm.ReadAllAsync(RegionDescendantMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), RegionDescendant.Create);
    }

    public static int InsertAll(IOrm orm, IList<RegionDescendant> items)
    {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<RegionDescendant> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Each item is reduced to its RecordData by GetRecordData before the batch call; the int
    /// returned is IOrm.InsertAll's result.
    /// </summary>
    public static int InsertAll(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<RegionDescendant> items)
    {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<RegionDescendant> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<RegionDescendant> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RegionDescendant> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<RegionDescendant> items, IEnumerable<RegionDescendantFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// The batch delete passes only the records, with no field list and no mustSucceed flag.
    /// </summary>
    public static int DeleteAll(IOrm orm, IList<RegionDescendant> items)
    {
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    public static Task<int> DeleteAllAsync(IOrm orm, IList<RegionDescendant> items)
    {
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Enum-to-int cast, used as the converter for every field list in this class.
    /// </summary>
    private static int CastFieldIndexToInt(RegionDescendantFieldIndex index)
    {
      return (int)index;
    }

    /// <summary>
    /// Converter used by the batch methods to pull each item's RecordData.
    /// </summary>
    private static RecordData GetRecordData(RegionDescendant item)
    {
      return item.RecordData;
    }
  }
}
