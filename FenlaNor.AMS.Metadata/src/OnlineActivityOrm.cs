using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Extension helpers that forward OnlineActivity reads and writes to IOrm using the record's
  /// RecordData; the overloads without field indexes pass null through to the full form.
  /// </summary>
  public static class OnlineActivityOrm
  {
    #region Single item sync methods.

    /// <summary>Finds <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Does not change the existing data if not found.</summary>
    public static bool Find( this OnlineActivity item, IOrm orm, int personId, bool mustBeFound )
    {
      return item.Find(orm, personId, mustBeFound, null);
    }
    
    /// <summary>Finds <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Does not change the existing data if not found.</summary>
    public static async Task<bool> FindAsync( this OnlineActivity item, IOrm orm, int personId, bool mustBeFound )
    {
      return await item.FindAsync(orm, personId, mustBeFound, null);
    }

    /// <summary>Finds <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Does not change the existing data if not found.</summary>
    public static bool Find( this OnlineActivity item, IOrm orm, int personId, bool mustBeFound, IEnumerable< OnlineActivityFieldIndex> fieldIndexes )
    {
      // The current key is saved first because Select reads the key from the item itself, so the
      // item must carry the requested key before the query runs.
      int originalPersonId;
      item.GetKey(out originalPersonId);
      item.SetKey(personId);
      // The key is restored only on a miss, so a failed Find leaves the item pointing at its
      // previous person; on a hit the selected row's data stays in place.
      if (item.Select(orm, mustBeFound, fieldIndexes)) return true; else item.SetKey(originalPersonId);
      return false;
    }
    
    /// <summary>Finds <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Does not change the existing data if not found.</summary>
    public static async Task<bool> FindAsync( this OnlineActivity item, IOrm orm, int personId, bool mustBeFound, IEnumerable< OnlineActivityFieldIndex> fieldIndexes )
    {
      int originalPersonId;
      item.GetKey(out originalPersonId);
      item.SetKey(personId);
      // Same restore-on-miss rule as the sync Find; the key is put back only after the awaited
      // select returns false.
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true; else item.SetKey(originalPersonId);
      return false;
    }

    /// <summary>Selects <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Any existing data is always overwritten.</summary>
    public static bool Select( this OnlineActivity item, IOrm orm, bool mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }
    
    /// <summary>Selects <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Any existing data is always overwritten.</summary>
    public static async Task<bool> SelectAsync( this OnlineActivity item, IOrm orm, bool mustBeFound)
    {
      return await item.SelectAsync(orm, mustBeFound, null);
    }

    /// <summary>Selects <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Any existing data is always overwritten.</summary>
    public static bool Select( this OnlineActivity item, IOrm orm, bool mustBeFound, IEnumerable< OnlineActivityFieldIndex> fieldIndexes)
    {
      // A null fieldIndexes list stays null after conversion, which the select receives instead of
      // an explicit list of field positions.
      return orm.Select(item.RecordData, mustBeFound, "OnlineActivity", Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Selects <see cref="OnlineActivity"/> using the primary key, and returns true if found, or false if not. Any existing data is always overwritten.</summary>
    public static async Task<bool> SelectAsync( this OnlineActivity item, IOrm orm, bool mustBeFound, IEnumerable<OnlineActivityFieldIndex> fieldIndexes )
    {
      return await orm.SelectAsync(item.RecordData, mustBeFound, "OnlineActivity", Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>Inserts <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> does not already exist in the database.</summary>
    public static void AddNew( this OnlineActivity item, IOrm orm)
    {
      item.AddNew(orm, null);
    }
    
    /// <summary>Inserts <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> does not already exist in the database.</summary>
    public static async Task AddNewAsync( this OnlineActivity item, IOrm orm)
    {
      await item.AddNewAsync(orm, null);
    }

    /// <summary>Inserts <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> does not already exist in the database.</summary>
    public static void AddNew( this OnlineActivity item, IOrm orm, IEnumerable< OnlineActivityFieldIndex> fieldIndexes)
    {
      // Field indexes are converted to their integer positions before the insert; null passes
      // through unchanged.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Inserts <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> does not already exist in the database.</summary>
    public static async Task AddNewAsync( this OnlineActivity item, IOrm orm, IEnumerable<OnlineActivityFieldIndex> fieldIndexes )
    {
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Updates <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> aleady exists in the database.</summary>
    public static bool Update( this OnlineActivity item, IOrm orm)
    {
      return item.Update(orm, null);
    }
    
    /// <summary>Updates <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> aleady exists in the database.</summary>
    public static async Task<bool> UpdateAsync( this OnlineActivity item, IOrm orm)
    {
      return await item.UpdateAsync(orm, null);
    }

    /// <summary>Updates <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> aleady exists in the database.</summary>
    public static bool Update( this OnlineActivity item, IOrm orm, IEnumerable< OnlineActivityFieldIndex> fieldIndexes)
    {
      // The result of the ORM update is returned unchanged to the caller.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Updates <see cref="OnlineActivity"/>. It is assumed that the instance of type <see cref="OnlineActivity"/> aleady exists in the database.</summary>
    public static async Task<bool> UpdateAsync( this OnlineActivity item, IOrm orm, IEnumerable<OnlineActivityFieldIndex> fieldIndexes )
    {
      return await orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>If not exists <see cref="OnlineActivity"/> then insert the value. If exists then update it.</summary>
    public static bool InsertOrUpdate( this OnlineActivity item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, null);
    }
    
    /// <summary>If not exists <see cref="OnlineActivity"/> then insert the value. If exists then update it.</summary>
    public static async Task<bool> InsertOrUpdateAsync( this OnlineActivity item, IOrm orm)
    {
      return await item.InsertOrUpdateAsync(orm, null);
    }

    /// <summary>If not exists <see cref="OnlineActivity"/> then insert the value. If exists then update it.</summary>
    public static bool InsertOrUpdate( this OnlineActivity item, IOrm orm, IEnumerable< OnlineActivityFieldIndex> fieldIndexes)
    {
      // Whether to insert or update is left to the ORM; this helper only passes the record and the
      // converted field list.
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>If not exists <see cref="OnlineActivity"/> then insert the value. If exists then update it.</summary>
    public static async Task<bool> InsertOrUpdateAsync( this OnlineActivity item, IOrm orm, IEnumerable<OnlineActivityFieldIndex> fieldIndexes )
    {
      return await orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>Deletes <see cref="OnlineActivity"/> using the primary key.</summary>
    public static bool Delete( this OnlineActivity item, IOrm orm, bool mustSucceed )
    {
      // Only the key held in the item's RecordData is used to identify the row; mustSucceed is
      // passed on unchanged.
      return orm.Delete(item.RecordData, mustSucceed);
    }
    
    /// <summary>Deletes <see cref="OnlineActivity"/> using the primary key.</summary>
    public static async Task<bool> DeleteAsync( this OnlineActivity item, IOrm orm, bool mustSucceed )
    {
      return await orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>Deletes <see cref="OnlineActivity"/> using the primary key.</summary>
    public static bool Delete(IOrm orm, int personId, bool mustSucceed)
    {
      // A throwaway instance carries just the key, so a row can be deleted by person id without
      // loading it first.
      var instance = new OnlineActivity();
      instance.SetKey(personId);
      return instance.Delete(orm, mustSucceed);
    }
    
    /// <summary>Deletes <see cref="OnlineActivity"/> using the primary key.</summary>
    public static async Task<bool> DeleteAsync(IOrm orm, int personId, bool mustSucceed)
    {
      var instance = new OnlineActivity();
      instance.SetKey(personId);
      return await instance.DeleteAsync(orm, mustSucceed);
    }
    
    /// <summary>Sets all primary key values at once.</summary>
    public static void SetKey(this OnlineActivity item, int personId)
    {
      item.PersonId = personId;
    }
    
    /// <summary>Gets all the primary key values at once.</summary>
    public static void GetKey(this OnlineActivity item, out int personId)
    {
      personId = item.PersonId;
    }
    
    #endregion
    
    #region Multi item sync methods.

    /// <summary>
    /// Forwards with distinct set to false; sqlCondition and topLimitCount are passed on as given.
    /// </summary>
    public static OnlineActivity[] FindAll(IOrm orm, IEnumerable<OnlineActivityFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<OnlineActivityFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1 )
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    
    public static async Task<OnlineActivity[]> FindAllAsync(IOrm orm, IEnumerable< OnlineActivityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable< OnlineActivityFieldIndex> orderByFieldIndexes, int topLimitCount )
    {
      return await FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Each raw record returned by ReadAll is wrapped through OnlineActivity.Create, so the result
    /// array keeps the order the ORM returns.
    /// </summary>
    public static OnlineActivity[] FindAll(IOrm orm, IEnumerable<OnlineActivityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<OnlineActivityFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
    {
      return Utilities.ConvertAll(orm.ReadAll(OnlineActivityMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ), topLimitCount, distinct), OnlineActivity.Create);
    }
    
    public static async Task<OnlineActivity[]> FindAllAsync(IOrm orm, IEnumerable< OnlineActivityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable< OnlineActivityFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct )
    {
      return Utilities.ConvertAll(await orm.ReadAllAsync(OnlineActivityMetadata.Invariant, Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ), topLimitCount, distinct), OnlineActivity.Create);
    }

    /// <summary>Inserts all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> do not already exist in the database.</summary>
    public static int InsertAll(IOrm orm, IList<OnlineActivity> items)
    {
      return InsertAll(orm, items, null);
    }
    
    /// <summary>Inserts all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> do not already exist in the database.</summary>
    public static async Task<int> InsertAllAsync(IOrm orm, IList<OnlineActivity> items)
    {
      return await InsertAllAsync(orm, items, null);
    }

    /// <summary>Inserts all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> do not already exist in the database.</summary>
    public static int InsertAll(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      // Items are unwrapped to their RecordData so the whole batch goes to the ORM in one call;
      // the returned count comes from the ORM.
      return orm.InsertAll( Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Inserts all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> do not already exist in the database.</summary>
    public static async Task<int> InsertAllAsync(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      return await orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>Updates all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> already exist in the database.</summary>
    public static int UpdateAll(IOrm orm, IList<OnlineActivity> items)
    {
      return UpdateAll(orm, items, null);
    }
    
    /// <summary>Updates all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> already exist in the database.</summary>
    public static async Task<int> UpdateAllAsync(IOrm orm, IList<OnlineActivity> items)
    {
      return await UpdateAllAsync(orm, items, null);
    }

    /// <summary>Updates all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> already exist in the database.</summary>
    public static int UpdateAll(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll( Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>Updates all <see cref="OnlineActivity"/>. It is assumed that all instances of type <see cref="OnlineActivity"/> already exist in the database.</summary>
    public static async Task<int> UpdateAllAsync(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      return await orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>If not exists then insert the value, if exists then update it.</summary>
    public static int InsertOrUpdateAll(IOrm orm, IList<OnlineActivity> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }
    
    /// <summary>If not exists then insert the value, if exists then update it.</summary>
    public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<OnlineActivity> items)
    {
      return await InsertOrUpdateAllAsync(orm, items, null);
    }

    /// <summary>If not exists then insert the value, if exists then update it.</summary>
    public static int InsertOrUpdateAll(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll( Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }
    
    /// <summary>If not exists then insert the value, if exists then update it.</summary>
    public static async Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<OnlineActivity> items, IEnumerable<OnlineActivityFieldIndex> fieldIndexes)
    {
      return await orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll( fieldIndexes, new Func< OnlineActivityFieldIndex, int >( CastFieldIndexToInt ) ) );
    }

    /// <summary>
    /// Each item's key in its RecordData identifies the row to delete; the count returned is
    /// whatever the ORM reports.
    /// </summary>
    public static int DeleteAll(IOrm orm, IList<OnlineActivity> items)
    {
      return orm.DeleteAll( Utilities.ConvertAll(items, GetRecordData) );
    }
    
    public static async Task<int> DeleteAllAsync(IOrm orm, IList<OnlineActivity> items)
    {
      return await orm.DeleteAllAsync( Utilities.ConvertAll(items, GetRecordData) );
    }

    #endregion

    #region Casting and remapping fields methods.

    /// <summary>
    /// Used to turn the typed field enum into the plain integer positions the ORM works with.
    /// </summary>
    private static int CastFieldIndexToInt( OnlineActivityFieldIndex index )
    {
      return (int)index;
    }
    
    private static RecordData GetRecordData( OnlineActivity item )
    {
      return item.RecordData;
    }

    #endregion
  }
}
