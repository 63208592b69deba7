/*
 * Extension and static methods that let a Period be found, read, inserted, updated, upserted and
 * deleted through an IOrm, one at a time or in bulk, each in a blocking and a Task-returning form.
 * Each ORM operation here hands the Period's RecordData, or an array of them, to the matching IOrm
 * method. The table name "Period" or PeriodMetadata.Invariant names the record type. Optional
 * PeriodFieldIndex lists are turned into int positions by CastFieldIndexToInt before they reach
 * the ORM, and the shorter overloads forward null for the list. The key-based Find and Delete work
 * by writing the period id into a Period's PeriodId before the call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public static class PeriodOrm
  {
    #region Find

    /// <summary>
    /// Forwards with a null field list; the five-argument Find does the key swap and restore.
    /// </summary>
    public static bool Find(this Period item, IOrm orm, int periodId,
      bool mustBeFound)
    {
      return Find(item, orm, periodId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this Period item, IOrm orm,
      int periodId, bool mustBeFound)
    {
      return FindAsync(item, orm, periodId, mustBeFound, null);
    }

    public static bool Find(this Period item, IOrm orm, int periodId,
      bool mustBeFound, IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      // Remember the caller's key so it can be put back if the lookup fails; Select is given only
      // item.RecordData, so the requested id has to be set on the item before the call.
      int savedPeriodId;
      GetKey(item, out savedPeriodId);
      SetKey(item, periodId);

      // On success the item keeps periodId along with whatever Select loaded.
      if (Select(item, orm, mustBeFound, fieldIndexes))
        return true;

      // Not found: the previous key is restored, e.g. an item holding PeriodId 7 asked for a
      // missing 12 returns false with PeriodId 7 again. If Select throws instead, this line is
      // never reached and the item keeps periodId.
      SetKey(item, savedPeriodId);
      return false;
    }

    public static async Task<bool> FindAsync(this Period item, IOrm orm,
      int periodId, bool mustBeFound,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      int savedPeriodId;
      GetKey(item, out savedPeriodId);
      SetKey(item, periodId);

      // The temporary key stays on the item across the await, so other code reading the same item
      // while the select runs sees periodId.
      if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
        return true;

      SetKey(item, savedPeriodId);
      return false;
    }

    #endregion


    #region Select

    public static bool Select(this Period item, IOrm orm, bool mustBeFound)
    {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this Period item, IOrm orm,
      bool mustBeFound)
    {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// Passes the record under the table name "Period"; the enum list becomes an int list through
    /// CastFieldIndexToInt, and a null list goes to NullableConvertAll as is.
    /// </summary>
    public static bool Select(this Period item, IOrm orm, bool mustBeFound,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.Select(item.RecordData, mustBeFound, "Period",
        Utilities.NullableConvertAll(fieldIndexes,
          CastFieldIndexToInt));
    }

    public static Task<bool> SelectAsync(this Period item, IOrm orm,
      bool mustBeFound, IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound,
        "Period",
        Utilities.NullableConvertAll(fieldIndexes,
          CastFieldIndexToInt));
    }

    #endregion


    #region AddNew

    public static void AddNew(this Period item, IOrm orm)
    {
      AddNew(item, orm, null);
    }

    public static Task AddNewAsync(this Period item, IOrm orm)
    {
      return AddNewAsync(item, orm, null);
    }

    /// <summary>
    /// Only the record data and the converted field list are passed here; no table name is given,
    /// unlike Select.
    /// </summary>
    public static void AddNew(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes,
        CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(
        fieldIndexes, CastFieldIndexToInt));
    }

    #endregion


    #region Update

    public static bool Update(this Period item, IOrm orm)
    {
      return Update(item, orm, null);
    }

    public static Task<bool> UpdateAsync(this Period item, IOrm orm)
    {
      return UpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Returns the ORM's bool as is; the key and values all come from item.RecordData.
    /// </summary>
    public static bool Update(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(
        fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(
        fieldIndexes, CastFieldIndexToInt));
    }

    #endregion


    #region InsertOrUpdate

    public static bool InsertOrUpdate(this Period item, IOrm orm)
    {
      return InsertOrUpdate(item, orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this Period item, IOrm orm)
    {
      return InsertOrUpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Same shape as Update, delegating to the ORM's InsertOrUpdate.
    /// </summary>
    public static bool InsertOrUpdate(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdate(item.RecordData,
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this Period item, IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.
        NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    #endregion


    #region Delete

    /// <summary>
    /// Delete takes no field list; mustSucceed goes straight to the ORM.
    /// </summary>
    public static bool Delete(this Period item, IOrm orm, bool mustSucceed)
    {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this Period item, IOrm orm,
      bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by id without loading: a new Period gets only its key set, its other fields stay as
    /// a new record starts, and that record goes to the instance Delete.
    /// </summary>
    public static bool Delete(IOrm orm, int periodId, bool mustSucceed)
    {
      Period item = new Period();
      SetKey(item, periodId);
      return Delete(item, orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int periodId,
      bool mustSucceed)
    {
      Period item = new Period();
      SetKey(item, periodId);
      return DeleteAsync(item, orm, mustSucceed);
    }

    #endregion


    #region Key

    /// <summary>
    /// Period's key is the single PeriodId value; Find and the id-based Delete both rely on these
    /// helpers.
    /// </summary>
    public static void SetKey(this Period item, int periodId)
    {
      item.PeriodId = periodId;
    }

    public static void GetKey(this Period item, out int periodId)
    {
      periodId = item.PeriodId;
    }

    #endregion


    #region Multiple records

    /// <summary>
    /// Defaults are null lists and condition and a topLimitCount of -1, and distinct is fixed at
    /// false by the six-argument overload.
    /// </summary>
    public static Period[] FindAll(IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes = null, string sqlCondition = null,
      IEnumerable<PeriodFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes,
        topLimitCount, false);
    }

    /// <summary>
    /// Same as the blocking form but with no default values, so every argument must be given.
    /// </summary>
    public static Task<Period[]> FindAllAsync(IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<PeriodFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition,
        orderByFieldIndexes, topLimitCount, false);
    }

    public static Period[] FindAll(IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<PeriodFieldIndex> orderByFieldIndexes, int topLimitCount,
      bool distinct)
    {
      // Reads raw records for PeriodMetadata.Invariant with the converted field and order lists,
      // the SQL condition text, the limit and the distinct flag, then wraps each returned
      // RecordData in a Period through Period.Create.
      return Utilities.ConvertAll(orm.ReadAll(PeriodMetadata.Invariant,
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
        sqlCondition,
        Utilities.NullableConvertAll(orderByFieldIndexes,
          CastFieldIndexToInt), topLimitCount, distinct), Period.Create);
    }

    public static async Task<Period[]> FindAllAsync(IOrm orm,
      IEnumerable<PeriodFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<PeriodFieldIndex> orderByFieldIndexes, int topLimitCount,
      bool distinct)
    {
      return Utilities.ConvertAll(
        await orm.ReadAllAsync(PeriodMetadata.Invariant,
          Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
          sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes,
            CastFieldIndexToInt), topLimitCount, distinct), Period.Create);
    }

    public static int InsertAll(IOrm orm, IList<Period> items)
    {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Period> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    public static int InsertAll(IOrm orm, IList<Period> items,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      // Each item's RecordData is gathered with GetRecordData and the ORM's int result is returned
      // as is.
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Period> items,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<Period> items)
    {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Period> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<Period> items,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Period> items,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Period> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Period> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Period> items,
      IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm,
      IList<Period> items, IEnumerable<PeriodFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items,
        GetRecordData), Utilities.NullableConvertAll(fieldIndexes,
        CastFieldIndexToInt));
    }

    /// <summary>
    /// Bulk delete takes no field list, like the single Delete.
    /// </summary>
    public static int DeleteAll(IOrm orm, IList<Period> items)
    {
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    public static Task<int> DeleteAllAsync(IOrm orm, IList<Period> items)
    {
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    #endregion


    /// <summary>
    /// The ORM sees only these numbers, so the enum's numeric values are what name the fields.
    /// </summary>
    private static int CastFieldIndexToInt(PeriodFieldIndex index)
    {
      return (int)index;
    }

    /// <summary>
    /// Converter for the bulk methods, taking the RecordData out of each Period.
    /// </summary>
    private static RecordData GetRecordData(Period item)
    {
      return item.RecordData;
    }
  }
}
