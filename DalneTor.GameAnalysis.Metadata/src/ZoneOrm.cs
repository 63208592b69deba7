/*
 * Extension and static methods map Zone records onto an IOrm, passing the table name "Zone" or
 * ZoneMetadata.Invariant and converting ZoneFieldIndex values to ints. Most operations come as
 * sync and async pairs. Shorter overloads forward null for the field list. Single-record calls
 * hand over item.RecordData, bulk writes project lists to RecordData, and FindAll wraps the
 * returned records back into Zone objects. Find and the delete-by-id methods move the key with
 * SetKey and GetKey.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalneTor.GameAnalysis.Metadata
{
  public static class ZoneOrm
  {
    /// <summary>
    /// Passes null for the field list, as every shorter overload here does.
    /// </summary>
    public static bool Find(this Zone item, IOrm orm, int zoneId, bool mustBeFound)
    {
      return Find(item, orm, zoneId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this Zone item, IOrm orm, int zoneId, bool mustBeFound)
    {
      return FindAsync(item, orm, zoneId, mustBeFound, null);
    }

    /// <summary>
    /// The item is changed in place: ZoneId is set to zoneId before Select, so a successful call
    /// leaves the new key in the item. On a false result the old key is put back. For example, an
    /// item with ZoneId 3 searched for 9 and not found ends with ZoneId 3 again. If Select throws,
    /// the restore line is skipped and ZoneId keeps zoneId.
    /// </summary>
    public static bool Find(this Zone item, IOrm orm, int zoneId, bool mustBeFound, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      int savedZoneId;
      GetKey(item, out savedZoneId);
      SetKey(item, zoneId);
      if (Select(item, orm, mustBeFound, fieldIndexes))
        return true;
      SetKey(item, savedZoneId);
      return false;
    }

    /// <summary>
    /// Same save, set and restore of ZoneId as Find, with the restore running only after the
    /// awaited select completes. Until then the item carries the searched key, so it should not be
    /// used elsewhere while the task runs.
    /// </summary>
    public static async Task<bool> FindAsync(this Zone item, IOrm orm, int zoneId, bool mustBeFound, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      int savedZoneId;
      GetKey(item, out savedZoneId);
      SetKey(item, zoneId);
      if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
        return true;
      SetKey(item, savedZoneId);
      return false;
    }

    public static bool Select(this Zone item, IOrm orm, bool mustBeFound)
    {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this Zone item, IOrm orm, bool mustBeFound)
    {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// The field list is handed to NullableConvertAll, which is called as an extension method and
    /// so is reached even when the list is null, as the shorter overloads pass it.
    /// </summary>
    public static bool Select(this Zone item, IOrm orm, bool mustBeFound, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      // The bool from orm.Select is returned unchanged, so how mustBeFound is enforced is decided
      // by the ORM.
      return orm.Select(item.RecordData, mustBeFound, "Zone", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> SelectAsync(this Zone item, IOrm orm, bool mustBeFound, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound, "Zone", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static void AddNew(this Zone item, IOrm orm)
    {
      AddNew(item, orm, null);
    }

    public static Task AddNewAsync(this Zone item, IOrm orm)
    {
      return AddNewAsync(item, orm, null);
    }

    public static void AddNew(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static bool Update(this Zone item, IOrm orm)
    {
      return Update(item, orm, null);
    }

    public static Task<bool> UpdateAsync(this Zone item, IOrm orm)
    {
      return UpdateAsync(item, orm, null);
    }

    public static bool Update(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static bool InsertOrUpdate(this Zone item, IOrm orm)
    {
      return InsertOrUpdate(item, orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this Zone item, IOrm orm)
    {
      return InsertOrUpdateAsync(item, orm, null);
    }

    public static bool InsertOrUpdate(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this Zone item, IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    /// <summary>
    /// Only RecordData is passed, so the ORM identifies the row from the key fields it holds.
    /// </summary>
    public static bool Delete(this Zone item, IOrm orm, bool mustSucceed)
    {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this Zone item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Builds a temporary Zone carrying just the key, so a row can be deleted by id without loading
    /// it first.
    /// </summary>
    public static bool Delete(IOrm orm, int zoneId, bool mustSucceed)
    {
      var zone = new Zone();
      SetKey(zone, zoneId);
      return Delete(zone, orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int zoneId, bool mustSucceed)
    {
      var zone = new Zone();
      SetKey(zone, zoneId);
      return DeleteAsync(zone, orm, mustSucceed);
    }

    /// <summary>
    /// ZoneId is the key that Find and the delete-by-id overloads set through this method and read
    /// back through GetKey.
    /// </summary>
    public static void SetKey(this Zone item, int zoneId)
    {
      item.ZoneId = zoneId;
    }

    public static void GetKey(this Zone item, out int zoneId)
    {
      zoneId = item.ZoneId;
    }

    /// <summary>
    /// With the defaults, FindAll(orm) reads with a null field list, null condition, null ordering,
    /// a top limit of -1 and distinct false. The async overload below declares no defaults, so
    /// every argument must be given.
    /// </summary>
    public static Zone[] FindAll(IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ZoneFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static Task<Zone[]> FindAllAsync(IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ZoneFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static Zone[] FindAll(IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ZoneFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Each RecordData returned by the ORM is wrapped by Zone.Create, giving one Zone per
      // returned record in the ORM's order.
      return orm.ReadAll(ZoneMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Zone.Create);
    }

    public static async Task<Zone[]> FindAllAsync(IOrm orm, IEnumerable<ZoneFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ZoneFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      return (await orm.ReadAllAsync(ZoneMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(Zone.Create);
    }

    public static int InsertAll(IOrm orm, IList<Zone> items)
    {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Zone> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Items are projected to their RecordData before the call, and the count returned by
    /// orm.InsertAll is passed on unchanged.
    /// </summary>
    public static int InsertAll(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<Zone> items)
    {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Zone> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Zone> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Zone> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Zone> items, IEnumerable<ZoneFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    /// <summary>
    /// Unlike the other bulk calls, delete takes no field list.
    /// </summary>
    public static int DeleteAll(IOrm orm, IList<Zone> items)
    {
      return orm.DeleteAll(items.ConvertAll(GetRecordData));
    }

    public static Task<int> DeleteAllAsync(IOrm orm, IList<Zone> items)
    {
      return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
    }

    /// <summary>
    /// Used as a method group for NullableConvertAll. Each ZoneFieldIndex value is passed to the
    /// ORM as the int column index it casts to.
    /// </summary>
    static int CastFieldIndexToInt(ZoneFieldIndex index)
    {
      return (int)index;
    }

    /// <summary>
    /// Used as a method group so bulk calls can project Zone lists to RecordData with ConvertAll.
    /// </summary>
    static RecordData GetRecordData(Zone item)
    {
      return item.RecordData;
    }
  }
}
