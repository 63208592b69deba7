using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata {
  /// <summary>
  /// Extension methods that carry each SiteParams operation to an IOrm. Each one passes the
  /// record's RecordData, and each field-index list is turned into plain ints before the call. A
  /// null list stays null through that conversion, so the IOrm receives null rather than an empty
  /// list.
  /// </summary>
  public static class SiteParamsOrm {
    /// <summary>
    ///パラメータをキーとして<see cref="SiteParams"/>を検索し、見つかった場合はレコードをロードしてtrueを返します。
    ///見つからない場合はキーを呼び出し前の値に戻し、falseを返します。<paramref name="fieldIndexes"/>を指定すると、
    ///指定したフィールドのみがアクセスされます。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="paramId">SiteParams.ParamId</param>
    /// <param name="regionId">SiteParams.RegionId</param>
    /// <param name="roleId">SiteParams.RoleId</param>
    public static bool Find(this SiteParams item, IOrm orm, int paramId, int regionId, int roleId, bool mustBeFound) {
      // A null field list is forwarded, so this overload leaves field selection to the full-list
      // overload with no restriction supplied.
      return Find(item, orm, paramId, regionId, roleId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this SiteParams item, IOrm orm, int paramId, int regionId, int roleId, bool mustBeFound) {
      return FindAsync(item, orm, paramId, regionId, roleId, mustBeFound, null);
    }

    /// <summary>
    /// The caller's key is saved before it is overwritten so it can be put back on a miss. On a hit
    /// the item keeps the searched key and the loaded values. If Select throws, the restore step is
    /// skipped and the item is left holding the searched key.
    /// </summary>
    public static bool Find(this SiteParams item, IOrm orm, int paramId, int regionId, int roleId, bool mustBeFound, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      int _s_paramId;
      int _s_regionId;
      int _s_roleId;
      // Keep the current key so a failed lookup does not leave the item pointing at a key that was
      // never loaded.
      item.GetKey(out _s_paramId, out _s_regionId, out _s_roleId);

      // Select reads the key from the item itself, so the new key must be set before the call.
      item.SetKey(paramId, regionId, roleId);
      if (item.Select(orm, mustBeFound, fieldIndexes)) {
        return true;
      }
      // Only the key is put back. Whatever Select may have written to the other fields on a miss
      // is not undone here.
      item.SetKey(_s_paramId, _s_regionId, _s_roleId);
      return false;
    }

    /// <summary>
    /// Same save, set and restore order as Find. The restore happens only after the awaited select
    /// completes with false.
    /// </summary>
    public static async Task<bool> FindAsync(this SiteParams item, IOrm orm, int paramId, int regionId, int roleId, bool mustBeFound, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      int _s_paramId;
      int _s_regionId;
      int _s_roleId;
      // Keep the current key so a failed lookup does not leave the item pointing at a key that was
      // never loaded.
      item.GetKey(out _s_paramId, out _s_regionId, out _s_roleId);

      // The key must be in place before the awaited select, because the select reads it from the
      // item.
      item.SetKey(paramId, regionId, roleId);
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
        return true;
      }
      // This runs only when the awaited select returns false, not when it faults.
      item.SetKey(_s_paramId, _s_regionId, _s_roleId);
      return false;
    }

    /// <summary>
    /// キープロパティによって指定された<see cref="SiteParams"/>をロードします。
    /// <paramref name="mustBeFound"/>がtrueの場合に検索キーが見つからなかった場合はエラーを返します。
    /// <paramref name="fieldIndexes"/>を指定すると、指定したフィールドのみがアクセスされます。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="orm"><see cref="IOrm"/></param>
    public static bool Select(this SiteParams item, IOrm orm, bool mustBeFound) {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this SiteParams item, IOrm orm, bool mustBeFound) {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// The table name is passed as the literal "SiteParams", while FindAll identifies the table
    /// through SiteParamsMetadata.Invariant. Both must name the same table.
    /// </summary>
    public static bool Select(this SiteParams item, IOrm orm, bool mustBeFound, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      // The enum values are cast directly to ints, so the numeric value of each
      // SiteParamsFieldIndex member must match the field position the IOrm expects.
      return orm.Select(item.RecordData, mustBeFound, "SiteParams", Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Returns the IOrm's task directly, without awaiting it, so exceptions surface when the caller
    /// awaits.
    /// </summary>
    public static Task<bool> SelectAsync(this SiteParams item, IOrm orm, bool mustBeFound, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.SelectAsync(item.RecordData, mustBeFound, "SiteParams", Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Inserts the <see cref="SiteParams"/> record.
    /// </summary>
    public static void AddNew(this SiteParams item, IOrm orm) {
      AddNew(item, orm, null);
    }

    public static Task AddNewAsync(this SiteParams item, IOrm orm) {
      return AddNewAsync(item, orm, null);
    }

    /// <summary>
    /// Only the fields listed are passed for the insert when a list is given. With null, the IOrm
    /// receives null.
    /// </summary>
    public static void AddNew(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      orm.Insert(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool Update(this SiteParams item, IOrm orm) {
      return Update(item, orm, null);
    }

    public static Task<bool> UpdateAsync(this SiteParams item, IOrm orm) {
      return UpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Passes the result of orm.Update straight back. This method adds no behaviour of its own.
    /// </summary>
    public static bool Update(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.Update(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    public static bool InsertOrUpdate(this SiteParams item, IOrm orm) {
      return InsertOrUpdate(item, orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this SiteParams item, IOrm orm) {
      return InsertOrUpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Which of insert or update happens is decided inside the IOrm. This method only forwards the
    /// record and the field list.
    /// </summary>
    public static bool InsertOrUpdate(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this SiteParams item, IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Deletes the <see cref="SiteParams"/> by using the parameter specified.
    /// If mustSucceed is true then it returns error when the specified key is not found.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="orm"><see cref="IOrm"/></param>
    public static bool Delete(this SiteParams item, IOrm orm, bool mustSucceed) {
      // Only the key held in the item's record data identifies the row. Other loaded values are
      // passed along but add no condition here.
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this SiteParams item, IOrm orm, bool mustSucceed) {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes the <see cref="SiteParams"/> by using the parameter specified.
    /// If mustSucceed is true then it returns error when the specified key is not found.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="paramId">SiteParams.ParamId</param>
    /// <param name="regionId">SiteParams.RegionId</param>
    /// <param name="roleId">SiteParams.RoleId</param>
    public static bool Delete(IOrm orm, int paramId, int regionId, int roleId, bool mustSucceed) {
      // A new SiteParams is made just to carry the three-part key into the instance Delete. Only
      // the key is set; every other field keeps whatever the SiteParams constructor sets.
      SiteParams _dummy = new SiteParams();
      _dummy.SetKey(paramId, regionId, roleId);
      return _dummy.Delete(orm, mustSucceed);
    }

    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="paramId">SiteParams.ParamId</param>
    /// <param name="regionId">SiteParams.RegionId</param>
    /// <param name="roleId">SiteParams.RoleId</param>
    public static Task<bool> DeleteAsync(IOrm orm, int paramId, int regionId, int roleId, bool mustSucceed) {
      // Same throwaway record as the synchronous overload. The task is returned unawaited, so the
      // temporary record lives until the IOrm has finished with it.
      SiteParams _dummy = new SiteParams();
      _dummy.SetKey(paramId, regionId, roleId);
      return _dummy.DeleteAsync(orm, mustSucceed);
    }

    /// <summary>
    /// キープロパティを設定します。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="paramId">SiteParams.ParamId</param>
    /// <param name="regionId">SiteParams.RegionId</param>
    /// <param name="roleId">SiteParams.RoleId</param>
    public static void SetKey(this SiteParams item, int paramId, int regionId, int roleId) {
      // The three key parts are always set together, so a partial key is never left on the item by
      // this method.
      item.ParamId = paramId;
      item.RegionId = regionId;
      item.RoleId = roleId;
    }

    /// <summary>
    /// キープロパティを返します。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="paramId">SiteParams.ParamId</param>
    /// <param name="regionId">SiteParams.RegionId</param>
    /// <param name="roleId">SiteParams.RoleId</param>
    public static void GetKey(this SiteParams item, out int paramId, out int regionId, out int roleId) {
      paramId = item.ParamId;
      regionId = item.RegionId;
      roleId = item.RoleId;
    }

    /// <summary>
    /// Finds the record set with the conditions specified in parameteres and loads them.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="fieldIndexes"></param>
    /// <param name="sqlCondition"></param>
    /// <param name="orderByFieldIndexes"></param>
    /// <param name="topLimitCount"></param>
    public static SiteParams[] FindAll(IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SiteParamsFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
      // Forwards false for distinct.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false/*noDistinct*/);
    }

    /// <summary>
    /// Finds the record set with the conditions specified in parameteres and loads them.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="fieldIndexes"></param>
    /// <param name="sqlCondition"></param>
    /// <param name="orderByFieldIndexes"></param>
    /// <param name="topLimitCount"></param>
    public static Task<SiteParams[]> FindAllAsync(IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteParamsFieldIndex> orderByFieldIndexes, int topLimitCount) {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false/*noDistinct*/);
    }

    /// <summary>
    /// Finds the record set with the conditions specified in parameteres and loads them.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="fieldIndexes"></param>
    /// <param name="sqlCondition"></param>
    /// <param name="orderByFieldIndexes"></param>
    /// <param name="topLimitCount"></param>
    /// <param name="distinct"></param>
    public static SiteParams[] FindAll(IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteParamsFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      // Every row the IOrm returns is wrapped by SiteParams.Create, so the returned array has one
      // element per row in the IOrm's order. An empty result gives an empty array.
      return Utilities.ConvertAll<RecordData, SiteParams>(
        orm.ReadAll(SiteParamsMetadata.Invariant, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SiteParams.Create);
    }

    /// <summary>
    /// Finds the record set with the conditions specified in parameteres and loads them.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="fieldIndexes"></param>
    /// <param name="sqlCondition"></param>
    /// <param name="orderByFieldIndexes"></param>
    /// <param name="topLimitCount"></param>
    /// <param name="distinct"></param>
    public static async Task<SiteParams[]> FindAllAsync(IOrm orm, IEnumerable<SiteParamsFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteParamsFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      // The read is awaited before conversion, so SiteParams.Create runs only after the IOrm has
      // produced all rows.
      return Utilities.ConvertAll<RecordData, SiteParams>(
        await orm.ReadAllAsync(SiteParamsMetadata.Invariant, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SiteParams.Create);
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted into the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int InsertAll(IOrm orm, IList<SiteParams> items) {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<SiteParams> items) {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted into the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int InsertAll(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      // Each item's own RecordData is passed rather than a copy, so any change the IOrm makes to
      // the records during the insert is visible through the items. The int returned comes from
      // the IOrm.
      return orm.InsertAll(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted into the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static Task<int> InsertAllAsync(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.InsertAllAsync(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are updated.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int UpdateAll(IOrm orm, IList<SiteParams> items) {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<SiteParams> items) {
      return UpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are updated.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int UpdateAll(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      // The same field list applies to every item in the batch. Per-item field choices are not
      // possible through this overload.
      return orm.UpdateAll(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are updated.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static Task<int> UpdateAllAsync(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.UpdateAllAsync(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted or updated in the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int InsertOrUpdateAll(IOrm orm, IList<SiteParams> items) {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SiteParams> items) {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted or updated in the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int InsertOrUpdateAll(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      // One field list is shared by all items, as in UpdateAll.
      return orm.InsertOrUpdateAll(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple records each one specified in the SiteParams collection are inserted or updated in the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SiteParams> items, IEnumerable<SiteParamsFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SiteParamsFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Multiple SiteParams records specified by the SiteParams collection specified are deleted from the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static int DeleteAll(IOrm orm, IList<SiteParams> items) {
      // Rows are identified by each item's record data, as in the single-item Delete.
      return orm.DeleteAll(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData));
    }

    /// <summary>
    /// Multiple SiteParams records specified by the SiteParams collection specified are deleted from the database.
    /// </summary>
    /// <param name="orm"><see cref="IOrm"/></param>
    /// <param name="items"></param>
    public static Task<int> DeleteAllAsync(IOrm orm, IList<SiteParams> items) {
      return orm.DeleteAllAsync(Utilities.ConvertAll<SiteParams, RecordData>(items, GetRecordData));
    }

    private static int CastFieldIndexToInt(SiteParamsFieldIndex index) {
      // A plain numeric cast, so an undefined enum value passes through unchecked.
      return (int)index;
    }

    private static RecordData GetRecordData(SiteParams item) {
      return item.RecordData;
    }

  }
}
