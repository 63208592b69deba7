/*
 * Extension and static helpers that read, insert, update, upsert and delete HealthDataField items
 * through an IOrm by handing the ORM each item's RecordData. Every operation has a sync and an
 * async form, and the shorter overloads forward to fuller ones, passing null for the field index
 * list. Field selections arrive as HealthDataFieldFieldIndex values and are cast to ints by
 * CastFieldIndexToInt before any ORM call. Find is built from GetKey, SetKey and Select. The list
 * methods map items to RecordData with GetRecordData, and FindAll wraps returned records with
 * HealthDataField.Create.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
public static class HealthDataFieldOrm
{
  #region "Find"

  /// <summary>
  /// Forwards with null field indexes; the six-argument Find explains how the key is swapped in and
  /// restored.
  /// </summary>
  public static bool Find(this HealthDataField item, IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustBeFound) 
  {
    return Find(item, orm, healthDataPointId, healthDataFieldId, mustBeFound, null);
  }

  public static Task<bool> FindAsync(this HealthDataField item, IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustBeFound) 
  {
    return FindAsync(item, orm, healthDataPointId, healthDataFieldId, mustBeFound, null);
  }

  /// <summary>
  /// Writes the requested key into the item and runs Select on its RecordData, and on a true result
  /// the item keeps the new key plus whatever Select loaded. On a false result the key saved first
  /// is written back, so an item holding (5, 2) asked for (7, 3) holds (7, 3) after a hit and (5,
  /// 2) after a miss. The write-back runs only when Select returns false.
  /// </summary>
  public static bool Find(this HealthDataField item, IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustBeFound, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes) 
  {
    int savedHealthDataPointId;
    int savedHealthDataFieldId;
    // The old key has to be read before SetKey overwrites it, or the miss path would have nothing
    // to put back.
    GetKey(item, out savedHealthDataPointId, out savedHealthDataFieldId);

    SetKey(item, healthDataPointId, healthDataFieldId);
    if (Select(item, orm, mustBeFound, fieldIndexes)) 
    {
      return true;
    }

    SetKey(item, savedHealthDataPointId, savedHealthDataFieldId);
    return false;
  }

  /// <summary>
  /// Same key swap as Find; awaiting SelectAsync lets the old key be restored only after the lookup
  /// has finished, which is why this one is async rather than a forwarding wrapper.
  /// </summary>
  public static async Task<bool> FindAsync(this HealthDataField item, IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustBeFound, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes) 
  {
    int savedHealthDataPointId;
    int savedHealthDataFieldId;
    GetKey(item, out savedHealthDataPointId, out savedHealthDataFieldId);

    SetKey(item, healthDataPointId, healthDataFieldId);
    if (await SelectAsync(item, orm, mustBeFound, fieldIndexes)) 
    {
      return true;
    }

    SetKey(item, savedHealthDataPointId, savedHealthDataFieldId);
    return false;
  }
  #endregion

  #region "Select*"

  public static bool Select(this HealthDataField item, IOrm orm, bool mustBeFound) 
  {
    return Select(item, orm, mustBeFound, null);
  }

  public static Task<bool> SelectAsync(this HealthDataField item, IOrm orm, bool mustBeFound) 
  {
    return SelectAsync(item, orm, mustBeFound, null);
  }

  /// <summary>
  /// Passes the item's own RecordData, the literal "HealthDataField" and the index list converted
  /// to ints, and returns the ORM's bool unchanged; a null fieldIndexes goes to NullableConvertAll
  /// as is.
  /// </summary>
  public static bool Select(this HealthDataField item, IOrm orm, bool mustBeFound, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.Select(item.RecordData, mustBeFound, "HealthDataField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<bool> SelectAsync(this HealthDataField item, IOrm orm, bool mustBeFound, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.SelectAsync(item.RecordData, mustBeFound, "HealthDataField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }
  #endregion

  #region "AddNew*"

  public static void AddNew(this HealthDataField item, IOrm orm) 
  {
    AddNew(item, orm, null);
  }

  public static Task AddNewAsync(this HealthDataField item, IOrm orm) 
  {
    return AddNewAsync(item, orm, null);
  }

  /// <summary>
  /// Unlike Update and InsertOrUpdate, no result flag comes back from the ORM here.
  /// </summary>
  public static void AddNew(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static async Task AddNewAsync(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }
  #endregion

  #region "Update*"

  public static bool Update(this HealthDataField item, IOrm orm) 
  {
    return Update(item, orm, null);
  }

  public static Task<bool> UpdateAsync(this HealthDataField item, IOrm orm) 
  {
    return UpdateAsync(item, orm, null);
  }

  public static bool Update(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<bool> UpdateAsync(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }
  #endregion

  #region "InsertOrUpdate"

  public static bool InsertOrUpdate(this HealthDataField item, IOrm orm) 
  {
    return InsertOrUpdate(item, orm, null);
  }

  public static Task<bool> InsertOrUpdateAsync(this HealthDataField item, IOrm orm) 
  {
    return InsertOrUpdateAsync(item, orm, null);
  }

  public static bool InsertOrUpdate(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<bool> InsertOrUpdateAsync(this HealthDataField item, IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }
  #endregion

  #region "Delete"

  /// <summary>
  /// Only the record data and mustSucceed reach the ORM; unlike the other single-item writes, no
  /// field index list is taken.
  /// </summary>
  public static bool Delete(this HealthDataField item, IOrm orm, bool mustSucceed)
  {
    return orm.Delete(item.RecordData, mustSucceed);
  }

  public static Task<bool> DeleteAsync(this HealthDataField item, IOrm orm, bool mustSucceed)
  {
    return orm.DeleteAsync(item.RecordData, mustSucceed);
  }

  /// <summary>
  /// Deletes by key without reading the row first: a new HealthDataField gets just the two key
  /// values from SetKey, and its RecordData goes to the extension Delete. Every other field on that
  /// temporary item keeps whatever a new instance holds.
  /// </summary>
  public static bool Delete(IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustSucceed) 
  {
    var item = new HealthDataField();
    SetKey(item, healthDataPointId, healthDataFieldId);
    return Delete(item, orm, mustSucceed);
  }

  public static Task<bool> DeleteAsync(IOrm orm, int healthDataPointId, int healthDataFieldId, bool mustSucceed) 
  {
    var item = new HealthDataField();
    SetKey(item, healthDataPointId, healthDataFieldId);
    return DeleteAsync(item, orm, mustSucceed);
  }
  #endregion

  #region "Keys"

  /// <summary>
  /// The argument order is point id, then field id; Find and the static Delete pass their values in
  /// this order.
  /// </summary>
  public static void SetKey(this HealthDataField item, int healthDataPointId, int healthDataFieldId)
  {
    item.HealthDataPointId = healthDataPointId;
    item.HealthDataFieldId = healthDataFieldId;
  }

  public static void GetKey(this HealthDataField item, out int healthDataPointId, out int healthDataFieldId)
  {
    healthDataPointId = item.HealthDataPointId;
    healthDataFieldId = item.HealthDataFieldId;
  }
  #endregion

  #region "Utility Functions"

  /// <summary>
  /// Only this overload has optional parameters, and it always forwards distinct as false;
  /// topLimitCount defaults to -1 and reaches the ORM untouched.
  /// </summary>
  public static HealthDataField[] FindAll(IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<HealthDataFieldFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) 
  {
    return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
  }

  /// <summary>
  /// Unlike the sync short form, every argument is required here; distinct is fixed at false.
  /// </summary>
  public static Task<HealthDataField[]> FindAllAsync(IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<HealthDataFieldFieldIndex> orderByFieldIndexes, int topLimitCount) 
  {
    return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
  }

  /// <summary>
  /// Converts both index lists to ints, reads rows described by HealthDataFieldMetadata.Invariant,
  /// then wraps each returned RecordData with HealthDataField.Create so the caller gets typed
  /// items.
  /// </summary>
  public static HealthDataField[] FindAll(IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<HealthDataFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) 
  {
    return Utilities.ConvertAll(orm.ReadAll(HealthDataFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), HealthDataField.Create);
  }

  public static async Task<HealthDataField[]> FindAllAsync(IOrm orm, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<HealthDataFieldFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) 
  {
    return Utilities.ConvertAll(
      await orm.ReadAllAsync(HealthDataFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), 
      HealthDataField.Create);
  }

  public static int InsertAll(IOrm orm, IList<HealthDataField> items) 
  {
    return InsertAll(orm, items, null);
  }

  public static Task<int> InsertAllAsync(IOrm orm, IList<HealthDataField> items) 
  {
    return InsertAllAsync(orm, items, null);
  }

  /// <summary>
  /// Projects the list to an array of RecordData with GetRecordData and returns the ORM's int
  /// result unchanged; the same pattern serves UpdateAll and InsertOrUpdateAll.
  /// </summary>
  public static int InsertAll(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<int> InsertAllAsync(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static int UpdateAll(IOrm orm, IList<HealthDataField> items) 
  {
    return UpdateAll(orm, items, null);
  }

  public static Task<int> UpdateAllAsync(IOrm orm, IList<HealthDataField> items) 
  {
    return UpdateAllAsync(orm, items, null);
  }

  public static int UpdateAll(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<int> UpdateAllAsync(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static int InsertOrUpdateAll(IOrm orm, IList<HealthDataField> items) 
  {
    return InsertOrUpdateAll(orm, items, null);
  }

  public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<HealthDataField> items) 
  {
    return InsertOrUpdateAllAsync(orm, items, null);
  }

  public static int InsertOrUpdateAll(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<HealthDataField> items, IEnumerable<HealthDataFieldFieldIndex> fieldIndexes)
  {
    return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
  }

  /// <summary>
  /// Like the single-item Delete, DeleteAll forwards no field index list.
  /// </summary>
  public static int DeleteAll(IOrm orm, IList<HealthDataField> items)
  {
    return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
  }

  public static Task<int> DeleteAllAsync(IOrm orm, IList<HealthDataField> items)
  {
    return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
  }
  #endregion

  #region "Helper Methods"

  /// <summary>
  /// Method group for NullableConvertAll: the ORM takes field indexes as plain ints, so each enum
  /// value is cast with no range check.
  /// </summary>
  static int CastFieldIndexToInt(HealthDataFieldFieldIndex index)
  {
    return (int)index;
  }

  /// <summary>
  /// Method group that lets ConvertAll turn a list of items into their RecordData objects.
  /// </summary>
  static RecordData GetRecordData(HealthDataField item)
  {
    return item.RecordData;
  }
  #endregion

}
}
