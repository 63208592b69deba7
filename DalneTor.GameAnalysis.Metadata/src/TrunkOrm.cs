/*
 * Static extension and helper methods connect a Trunk entity to an IOrm. Each single-record call
 * hands the item's RecordData to the matching IOrm method, and each bulk call first turns a list
 * of items into their RecordData values. Where a call accepts an optional set of TrunkFieldIndex
 * values, it converts them to ints before passing them on, and the shorter overloads pass null for
 * that set. Find and FindAsync write the requested three-part key (KeyId, TypeId, SeqNo) into the
 * item before selecting, and they put the earlier key back when the select returns false. The
 * finder methods read rows through TrunkMetadata.Invariant and wrap each returned record with
 * Trunk.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  /// <summary>
  /// Generated extension methods for <see cref="Trunk" />: ORM.
  /// </summary>
  
  public static class TrunkOrm
  {
    #region Methods: ORM
    
    /// <summary>
    /// Shorter overload that passes null as the field index set to the full Find overload below.
    /// </summary>
    public static bool Find(this Trunk item, IOrm orm, int keyId, int typeId, int seqNo, bool mustBeFound)
    {
      return item.Find(orm, keyId, typeId, seqNo, mustBeFound, null);
    }
    
    public static Task<bool> FindAsync(this Trunk item, IOrm orm, int keyId, int typeId, int seqNo, bool mustBeFound)
    {
      return item.FindAsync(orm, keyId, typeId, seqNo, mustBeFound, null);
    }
    
    public static bool Find(this Trunk item, IOrm orm, int keyId, int typeId, int seqNo, bool mustBeFound, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      int savedKeyId;
      int savedTypeId;
      int savedSeqNo;
      // Saves the item's current key so it can be restored if the lookup finds nothing.
      item.GetKey(out savedKeyId, out savedTypeId, out savedSeqNo);
      // Select works from the key stored in the item's own record data, so the requested key must
      // be written before Select is called.
      item.SetKey(keyId, typeId, seqNo);
      // On success the item keeps the new key. The key is restored only after a false return, so
      // an exception thrown from Select leaves the new key in place.
      if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
      // After a miss the item carries its previous key again, as it did before the call.
      item.SetKey(savedKeyId, savedTypeId, savedSeqNo);
      return false;
    }
    
    public async static Task<bool> FindAsync(this Trunk item, IOrm orm, int keyId, int typeId, int seqNo, bool mustBeFound, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      int savedKeyId;
      int savedTypeId;
      int savedSeqNo;
      // Asynchronous twin of Find with the same order: save the key, write the new one, await the
      // select, then restore the saved key only if the result is false.
      item.GetKey(out savedKeyId, out savedTypeId, out savedSeqNo);
      item.SetKey(keyId, typeId, seqNo);
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
      item.SetKey(savedKeyId, savedTypeId, savedSeqNo);
      return false;
    }
    
    public static bool Select(this Trunk item, IOrm orm, bool mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }
    
    public static Task<bool> SelectAsync(this Trunk item, IOrm orm, bool mustBeFound)
    {
      return item.SelectAsync(orm, mustBeFound, null);
    }
    
    public static bool Select(this Trunk item, IOrm orm, bool mustBeFound, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Passes the literal entity name "Trunk", the mustBeFound flag and the converted field index
      // set along with the item's record data.
      return orm.Select(item.RecordData, mustBeFound, "Trunk", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<bool> SelectAsync(this Trunk item, IOrm orm, bool mustBeFound, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound, "Trunk", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static void AddNew(this Trunk item, IOrm orm)
    {
      item.AddNew(orm, null);
    }
    
    public static Task AddNewAsync(this Trunk item, IOrm orm)
    {
      return item.AddNewAsync(orm, null);
    }
    
    public static void AddNew(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Only the item's record data and the converted field index set reach the ORM; nothing on
      // the Trunk object itself is changed here.
      orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public async static Task AddNewAsync(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static bool Update(this Trunk item, IOrm orm)
    {
      return item.Update(orm, null);
    }
    
    public static Task<bool> UpdateAsync(this Trunk item, IOrm orm)
    {
      return item.UpdateAsync(orm, null);
    }
    
    public static bool Update(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Returns the bool from IOrm.Update unchanged.
      return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<bool> UpdateAsync(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static bool InsertOrUpdate(this Trunk item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, null);
    }
    
    public static Task<bool> InsertOrUpdateAsync(this Trunk item, IOrm orm)
    {
      return item.InsertOrUpdateAsync(orm, null);
    }
    
    public static bool InsertOrUpdate(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Returns the bool from IOrm.InsertOrUpdate unchanged, with the same field index conversion
      // as Update.
      return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<bool> InsertOrUpdateAsync(this Trunk item, IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static bool Delete(this Trunk item, IOrm orm, bool mustSucceed)
    {
      // Delete takes no field index set; only the record data and mustSucceed are forwarded.
      return orm.Delete(item.RecordData, mustSucceed);
    }
    
    public static Task<bool> DeleteAsync(this Trunk item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }
    
    public static bool Delete(IOrm orm, int keyId, int typeId, int seqNo, bool mustSucceed)
    {
      // Deleting by key builds a new Trunk, sets just its three key fields and deletes through the
      // instance overload, so the row never has to be loaded first.
      Trunk item = new Trunk();
      item.SetKey(keyId, typeId, seqNo);
      return item.Delete(orm, mustSucceed);
    }
    
    public static Task<bool> DeleteAsync(IOrm orm, int keyId, int typeId, int seqNo, bool mustSucceed)
    {
      // Asynchronous form of the delete by key; it returns the ORM task directly and does not
      // await it.
      Trunk item = new Trunk();
      item.SetKey(keyId, typeId, seqNo);
      return item.DeleteAsync(orm, mustSucceed);
    }
    
    public static void SetKey(this Trunk item, int keyId, int typeId, int seqNo)
    {
      // The key is three fields written together; GetKey reads the same three fields, so Find can
      // save and restore them as one unit.
      item.KeyId = keyId;
      item.TypeId = typeId;
      item.SeqNo = seqNo;
    }
    
    public static void GetKey(this Trunk item, out int keyId, out int typeId, out int seqNo)
    {
      keyId = item.KeyId;
      typeId = item.TypeId;
      seqNo = item.SeqNo;
    }
    
    #endregion
    
    #region Methods: TrunkFinder
    
    public static Trunk[] FindAll(IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<TrunkFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      // The optional-parameter overload always passes distinct as false. topLimitCount defaults to
      // -1 and is forwarded unchanged.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    
    public static Task<Trunk[]> FindAllAsync(IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrunkFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    
    public static Trunk[] FindAll(IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrunkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Both the selected field set and the order-by field set are converted to ints. Each
      // returned RecordData is wrapped in a new Trunk, and the array keeps the order that ReadAll
      // returns.
      return orm.ReadAll(TrunkMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Trunk.Create);
    }
    
    public async static Task<Trunk[]> FindAllAsync(IOrm orm, IEnumerable<TrunkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<TrunkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // The await sits inside parentheses so that ConvertAll runs on the awaited records and not
      // on the task.
      return (await orm.ReadAllAsync(TrunkMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(Trunk.Create);
    }
    
    public static int InsertAll(IOrm orm, IList<Trunk> items)
    {
      return InsertAll(orm, items, null);
    }
    
    public static Task<int> InsertAllAsync(IOrm orm, IList<Trunk> items)
    {
      return InsertAllAsync(orm, items, null);
    }
    
    public static int InsertAll(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Each item is mapped to its RecordData through GetRecordData before the ORM call, and the
      // int result of IOrm.InsertAll is returned unchanged.
      return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<int> InsertAllAsync(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static int UpdateAll(IOrm orm, IList<Trunk> items)
    {
      return UpdateAll(orm, items, null);
    }
    
    public static Task<int> UpdateAllAsync(IOrm orm, IList<Trunk> items)
    {
      return UpdateAllAsync(orm, items, null);
    }
    
    public static int UpdateAll(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Same mapping as InsertAll; the int from IOrm.UpdateAll is returned as is.
      return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<int> UpdateAllAsync(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static int InsertOrUpdateAll(IOrm orm, IList<Trunk> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }
    
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Trunk> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }
    
    public static int InsertOrUpdateAll(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      // Same mapping as InsertAll, passed to IOrm.InsertOrUpdateAll.
      return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Trunk> items, IEnumerable<TrunkFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    
    public static int DeleteAll(IOrm orm, IList<Trunk> items)
    {
      // Bulk delete has no field index set; only the record data list is passed.
      return orm.DeleteAll(items.ConvertAll(GetRecordData));
    }
    
    public static Task<int> DeleteAllAsync(IOrm orm, IList<Trunk> items)
    {
      return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
    }
    
    /// <summary>
    /// Method-group helper for NullableConvertAll that turns each TrunkFieldIndex enum value into
    /// the int the IOrm methods take.
    /// </summary>
    private static int CastFieldIndexToInt(TrunkFieldIndex index)
    {
      return (int)index;
    }
    
    /// <summary>
    /// Method-group helper for ConvertAll that returns the item's own RecordData property.
    /// </summary>
    private static RecordData GetRecordData(Trunk item)
    {
      return item.RecordData;
    }
    
    #endregion
  } // TrunkOrm
} // DalneTor.GameAnalysis.Metadata
