using DalneTor;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Helper methods to interact with ORM instances for <see cref="SCExerciseType"/> items.
  /// </summary>
  public static class SCExerciseTypeOrm
  {
    /// <summary>
    /// Reads a requested instance from the database.
    /// </summary>
    /// <param name="item">The instance where the read data will be stored</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies a specific database entry.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustBeFound"/> is <c>false</c>, this method returns <c>true</c> if the entry could be found in the database.</returns>
    public static bool Find(this SCExerciseType item, IOrm orm, int exerciseTypeId, bool mustBeFound)
    {
      // Passes null for the field list, so every column is read, just as with an explicit null in
      // the longer overload.
      return Find(item, orm, exerciseTypeId, mustBeFound, null);
    }
    /// <summary>
    /// Reads a requested instance from the database.
    /// </summary>
    /// <param name="item">The instance where the read data will be stored</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies a specific database entry.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustBeFound"/> is <c>false</c>, this method returns <c>true</c> if the entry could be found in the database.</returns>
    public static async System.Threading.Tasks.Task<bool> FindAsync(this SCExerciseType item, IOrm orm, int exerciseTypeId, bool mustBeFound)
    {
      // Same as the synchronous overload: null selects every column.
      return await FindAsync(item, orm, exerciseTypeId, mustBeFound, null);
    }
    /// <summary>
    /// Reads a requested instance from the database.
    /// </summary>
    /// <param name="item">The instance where the read data will be stored</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies a specific database entry.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized.</param>
    /// <returns>If <paramref name="mustBeFound"/> is <c>false</c>, this method returns <c>true</c> if the entry could be found in the database.</returns>
    public static bool Find(this SCExerciseType item, IOrm orm, int exerciseTypeId, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // The caller's current key is saved here so that it can be put back when the lookup finds
      // nothing.
      int savedExerciseTypeId;
      GetKey(item, out savedExerciseTypeId);

      // Select locates the row through the key stored in the item, so the requested id has to be
      // written into the item before the read.
      SetKey(item, exerciseTypeId);

      // On success the item keeps the new key together with the column values that were read.
      if (Select(item, orm, mustBeFound, fieldIndexes))
        return true;

      // restore key
      SetKey(item, savedExerciseTypeId);
      return false;
    }
    /// <summary>
    /// Reads a requested instance from the database.
    /// </summary>
    /// <param name="item">The instance where the read data will be stored</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies a specific database entry.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized.</param>
    /// <returns>If <paramref name="mustBeFound"/> is <c>false</c>, this method returns <c>true</c> if the entry could be found in the database.</returns>
    public static async System.Threading.Tasks.Task<bool> FindAsync(this SCExerciseType item, IOrm orm, int exerciseTypeId, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // The key is saved for the same reason as in Find: the item gets its old key back when no
      // row is found.
      int savedExerciseTypeId;
      GetKey(item, out savedExerciseTypeId);

      // The key must be set before SelectAsync runs, because the row is located through the key
      // stored in the item.
      SetKey(item, exerciseTypeId);

      // After the await, a true result means the item now carries the new key and the values that
      // were read.
      if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
        return true;

      // restore key
      SetKey(item, savedExerciseTypeId);
      return false;
    }
    /// <summary>
    /// Selects all column values from a corresponding row in the database and assigns them to the current instance.
    /// </summary>
    /// <param name="item">The item in which all data will be stored.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if no data was retrieved from the database.</param>
    /// <returns>Returns <c>true</c> if the select was made successfully, otherwise <c>false</c>.</returns>
    public static bool Select(this SCExerciseType item, IOrm orm, bool mustBeFound)
    {
      // A null field list makes this the read of all columns.
      return Select(item, orm, mustBeFound, null);
    }
    /// <summary>
    /// Selects all column values from a corresponding row in the database and assigns them to the current instance.
    /// </summary>
    /// <param name="item">The item in which all data will be stored.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if no data was retrieved from the database.</param>
    /// <returns>Returns <c>true</c> if the select was made successfully, otherwise <c>false</c>.</returns>
    public static async System.Threading.Tasks.Task<bool> SelectAsync(this SCExerciseType item, IOrm orm, bool mustBeFound)
    {
      // A null field list makes this the read of all columns.
      return await SelectAsync(item, orm, mustBeFound, null);
    }
    /// <summary>
    /// Selects all column values from a corresponding row in the database and assigns them to the current instance.
    /// </summary>
    /// <param name="item">The item in which all data will be stored.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if no data was retrieved from the database.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized.</param>
    /// <returns>Returns <c>true</c> if the select was made successfully, otherwise <c>false</c>.</returns>
    public static bool Select(this SCExerciseType item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // The table name is passed as a literal together with the item's record data.
      // NullableConvertAll turns the enum list into column positions, and a null list stays null
      // so that all columns are selected.
      return orm.Select(item.RecordData, mustBeFound, "SCExerciseType", Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Selects all column values from a corresponding row in the database and assigns them to the current instance.
    /// </summary>
    /// <param name="item">The item in which all data will be stored.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustBeFound">If set to <c>true</c> an exception is thrown if no data was retrieved from the database.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized.</param>
    /// <returns>Returns <c>true</c> if the select was made successfully, otherwise <c>false</c>.</returns>
    public static async System.Threading.Tasks.Task<bool> SelectAsync(this SCExerciseType item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Uses the same table name and the same conversion of the field list as the synchronous
      // Select, so both paths read the same columns.
      return await orm.SelectAsync(item.RecordData, mustBeFound, "SCExerciseType", Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Inserts this instance into database (assuming its database entry does not exist yet).
    /// </summary>
    /// <param name="item">The item to insert.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    public static void AddNew(this SCExerciseType item, IOrm orm)
    {
      // Null means all columns are written in the insert.
      AddNew(item, orm, null);
    }
    /// <summary>
    /// Inserts this instance into database (assuming it's database entry does not exist yet) asynchronously.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    public static async System.Threading.Tasks.Task AddNewAsync(this SCExerciseType item, IOrm orm)
    {
      // Null means all columns are written in the insert.
      await AddNewAsync(item, orm, null);
    }
    /// <summary>
    /// Inserts this instance into database (assuming its database entry does not exist yet).
    /// </summary>
    /// <param name="item">The item to insert.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    public static void AddNew(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // The item's own RecordData is handed to the ORM, so any values the ORM writes back during
      // the insert land in this item.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Inserts this instance into database (assuming it's database entry does not exist yet) asynchronously.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    public static async System.Threading.Tasks.Task AddNewAsync(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Works like AddNew, but the call is awaited.
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Updates this instance in the database.
    /// </summary>
    /// <param name="item">The item to update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    public static bool Update(this SCExerciseType item, IOrm orm)
    {
      // Null means every column is written.
      return Update(item, orm, null);
    }
    /// <summary>
    /// Updates this instance in the database asynchronously.
    /// </summary>
    /// <param name="item">The item to update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    public static async System.Threading.Tasks.Task<bool> UpdateAsync(this SCExerciseType item, IOrm orm)
    {
      // Null means every column is written.
      return await UpdateAsync(item, orm, null);
    }
    /// <summary>
    /// Updates this instance in the database.
    /// </summary>
    /// <param name="item">The item to update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    public static bool Update(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // The row to update is identified by the key held in the item's RecordData. Only the listed
      // columns are written, or all of them when the list is null.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Updates this instance in the database asynchronously.
    /// </summary>
    /// <param name="item">The item to update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    public static async System.Threading.Tasks.Task<bool> UpdateAsync(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // This is the awaited form of Update. The row is identified and the columns are chosen in
      // the same way.
      return await orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Inserts this instance if its row doesn't exist yet, otherwise updates the existing row.
    /// </summary>
    /// <param name="item">The item to insert or update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <returns>Returns <c>true</c> if the insert or update was made successfully.</returns>
    public static bool InsertOrUpdate(this SCExerciseType item, IOrm orm)
    {
      // Null means all columns take part in the insert or update.
      return InsertOrUpdate(item, orm, null);
    }
    /// <summary>
    /// Inserts this instance if its row doesn't exist yet, otherwise updates the existing row.
    /// </summary>
    /// <param name="item">The item to insert or update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <returns>Returns <c>true</c> if the insert or update was made successfully.</returns>
    public static async System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCExerciseType item, IOrm orm)
    {
      // Null means all columns take part in the insert or update.
      return await InsertOrUpdateAsync(item, orm, null);
    }
    /// <summary>
    /// Inserts this instance if its row doesn't exist yet, otherwise updates the existing row.
    /// </summary>
    /// <param name="item">The item to insert or update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns <c>true</c> if the insert or update was made successfully.</returns>
    public static bool InsertOrUpdate(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Whether to insert or to update is decided by the ORM from the item's record data. This
      // method makes no check of its own.
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Inserts this instance if its row doesn't exist yet, otherwise updates the existing row.
    /// </summary>
    /// <param name="item">The item to insert or update.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns <c>true</c> if the insert or update was made successfully.</returns>
    public static async System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCExerciseType item, IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // This is the awaited form of InsertOrUpdate. The field list is converted in the same way.
      return await orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Delete this instance from the database.
    /// </summary>
    /// <param name="item">The item to delete.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustSucceed">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustSucceed"/> is <c>false</c>, this method returns <c>true</c> if removing from the database table was successful.</returns>
    public static bool Delete(this SCExerciseType item, IOrm orm, bool mustSucceed)
    {
      // Only the item's record data is passed to the ORM. No field list applies to a delete.
      return orm.Delete(item.RecordData, mustSucceed);
    }
    /// <summary>
    /// Delete this instance from the database asynchronously.
    /// </summary>
    /// <param name="item">The item to delete.</param>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="mustSucceed">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustSucceed"/> is <c>false</c>, this method returns <c>true</c> if removing from the database table was successful.</returns>
    public static async System.Threading.Tasks.Task<bool> DeleteAsync(this SCExerciseType item, IOrm orm, bool mustSucceed)
    {
      // Works like Delete, but the call is awaited.
      return await orm.DeleteAsync(item.RecordData, mustSucceed);
    }
    /// <summary>
    /// Delete the specified instance from the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies the database entry that shall be deleted.</param>
    /// <param name="mustSucceed">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustSucceed"/> is <c>false</c>, this method returns <c>true</c> if removing from the database table was successful.</returns>
    public static bool Delete(IOrm orm, int exerciseTypeId, bool mustSucceed)
    {
      // This is a throwaway item used only to carry the key. Its other columns keep the defaults
      // of a new record.
      var item = new SCExerciseType();
      // The key is the only value the delete needs, so nothing is read from the database before
      // deleting.
      SetKey(item, exerciseTypeId);
      return Delete(item, orm, mustSucceed);
    }
    /// <summary>
    /// Delete the specified instance from the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="exerciseTypeId">Identifies the database entry that shall be deleted.</param>
    /// <param name="mustSucceed">If set to <c>true</c> an exception is thrown if the specified instance was not found.</param>
    /// <returns>If <paramref name="mustSucceed"/> is <c>false</c>, this method returns <c>true</c> if removing from the database table was successful.</returns>
    public static async System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int exerciseTypeId, bool mustSucceed)
    {
      // This is a throwaway item used only to carry the key for the awaited delete.
      var item = new SCExerciseType();
      SetKey(item, exerciseTypeId);
      return await DeleteAsync(item, orm, mustSucceed);
    }
    /// <summary>
    /// Set the unique key for this instance.
    /// </summary>
    /// <param name="item">The instance that shall receive the key information.</param>
    /// <param name="exerciseTypeId">Sets the unique key as specified.</param>
    public static void SetKey(this SCExerciseType item, int exerciseTypeId)
    {
      // Find relies on this setter, together with GetKey, to swap the key in and out.
      item.ExerciseTypeId = exerciseTypeId;
    }
    /// <summary>
    /// Get the unique key for this instance.
    /// </summary>
    /// <param name="item">The instance from which the key shall be retrieved.</param>
    /// <param name="exerciseTypeId">The variable that shall receive the exerciseTypeId value.</param>
    public static void GetKey(this SCExerciseType item, out int exerciseTypeId)
    {
      // The key is returned through an out parameter so that Find can save it before the key is
      // overwritten.
      exerciseTypeId = item.ExerciseTypeId;
    }
    /// <summary>
    /// Return an array of all instances in the database that match the specified criteria.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized. To initialize them all pass <c>null</c>.</param>
    /// <param name="sqlCondition">An optional SQL condition that will be inserted into the WHERE clause.</param>
    /// <param name="orderByFieldIndexes">An optional list of field indexes that specify the column order.</param>
    /// <param name="topLimitCount">An optional limit that specifies how many rows shall be returned at most.</param>
    /// <returns>Returns an array of items that could be found in the database which match the criteria.</returns>
    public static SCExerciseType[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      // Forwards with distinct set to false, so duplicate rows are kept.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    /// <summary>
    /// Return an array of all instances in the database that match the specified criteria.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized. To initialize them all pass <c>null</c>.</param>
    /// <param name="sqlCondition">An optional SQL condition that will be inserted into the WHERE clause.</param>
    /// <param name="orderByFieldIndexes">An optional list of field indexes that specify the column order.</param>
    /// <param name="topLimitCount">An optional limit that specifies how many rows shall be returned at most.</param>
    /// <returns>Returns an array of items that could be found in the database which match the criteria.</returns>
    public static async System.Threading.Tasks.Task<SCExerciseType[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      // Forwards with distinct set to false, so duplicate rows are kept.
      return await FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    /// <summary>
    /// Return an array of all instances in the database that match the specified criteria.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized. To initialize them all pass <c>null</c>.</param>
    /// <param name="sqlCondition">An optional SQL condition that will be inserted into the WHERE clause.</param>
    /// <param name="orderByFieldIndexes">An optional list of field indexes that specify the column order.</param>
    /// <param name="topLimitCount">An optional limit that specifies how many rows shall be returned at most.</param>
    /// <param name="distinct">When set to <c>true</c> multiple identical rows will be avoided.</param>
    /// <returns>Returns an array of items that could be found in the database which match the criteria.</returns>
    public static SCExerciseType[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Both enum lists are converted to column positions, and either list may be null. Each row
      // the ORM returns is wrapped by SCExerciseType.Create, so the result has exactly one item
      // per row read.
      return Utilities.ConvertAll<RecordData, SCExerciseType>(orm.ReadAll(SCExerciseTypeMetadata.Invariant, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCExerciseType.Create);
    }
    /// <summary>
    /// Return an array of all instances in the database that match the specified criteria.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="fieldIndexes">Optionally specify which properties shall be initialized. To initialize them all pass <c>null</c>.</param>
    /// <param name="sqlCondition">An optional SQL condition that will be inserted into the WHERE clause.</param>
    /// <param name="orderByFieldIndexes">An optional list of field indexes that specify the column order.</param>
    /// <param name="topLimitCount">An optional limit that specifies how many rows shall be returned at most.</param>
    /// <param name="distinct">When set to <c>true</c> multiple identical rows will be avoided.</param>
    /// <returns>Returns an array of items that could be found in the database which match the criteria.</returns>
    public static async System.Threading.Tasks.Task<SCExerciseType[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // This is the same mapping as FindAll, but the read is awaited before the rows are wrapped.
      return Utilities.ConvertAll<RecordData, SCExerciseType>(await orm.ReadAllAsync(SCExerciseTypeMetadata.Invariant, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCExerciseType.Create);
    }
    /// <summary>
    /// Insert multiple items into the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static int InsertAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns are written for every item.
      return InsertAll(orm, items, null);
    }
    /// <summary>
    /// Insert multiple items into the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static async System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns are written for every item.
      return await InsertAllAsync(orm, items, null);
    }
    /// <summary>
    /// Insert multiple items into the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static int InsertAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Each item's RecordData is taken as it is, and the whole list goes to the ORM in a single
      // call. The same field list applies to every item.
      return orm.InsertAll(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Insert multiple items into the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static async System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Awaited form of InsertAll. The items and the field list are converted in the same way.
      return await orm.InsertAllAsync(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to update.</param>
    /// <returns>Returns the number of updated rows.</returns>
    public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns are written for every item.
      return UpdateAll(orm, items, null);
    }
    /// <summary>
    /// Update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to update.</param>
    /// <returns>Returns the number of updated rows.</returns>
    public static async System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns are written for every item.
      return await UpdateAllAsync(orm, items, null);
    }
    /// <summary>
    /// Update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to update.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of updated rows.</returns>
    public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Each item is matched to its row by the key held in its RecordData. The returned count
      // comes from the ORM.
      return orm.UpdateAll(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to update.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of updated rows.</returns>
    public static async System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Awaited form of UpdateAll. The items and the field list are converted in the same way.
      return await orm.UpdateAllAsync(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Insert or update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert or update.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns take part for every item.
      return InsertOrUpdateAll(orm, items, null);
    }
    /// <summary>
    /// Insert or update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert or update.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static async System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Null means all columns take part for every item.
      return await InsertOrUpdateAllAsync(orm, items, null);
    }
    /// <summary>
    /// Insert or update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert or update.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Whether each item is inserted or updated is left to the ORM. The same field list applies
      // to all items.
      return orm.InsertOrUpdateAll(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Insert or update multiple items in the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to insert or update.</param>
    /// <param name="fieldIndexes">Optional ability to select what database columns shall be updated.</param>
    /// <returns>Returns the number of affected rows.</returns>
    public static async System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items, System.Collections.Generic.IEnumerable<SCExerciseTypeFieldIndex> fieldIndexes)
    {
      // Awaited form of InsertOrUpdateAll. The items and the field list are converted in the same
      // way.
      return await orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<SCExerciseTypeFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }
    /// <summary>
    /// Deletes multiple items from the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to delete.</param>
    /// <returns>Returns the number of deleted rows.</returns>
    public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Only the record data of each item is passed to the ORM. No field list applies to a delete.
      return orm.DeleteAll(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData));
    }
    /// <summary>
    /// Deletes multiple items from the database.
    /// </summary>
    /// <param name="orm">ORM instance to interact with.</param>
    /// <param name="items">Items to delete.</param>
    /// <returns>Returns the number of deleted rows.</returns>
    public static async System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<SCExerciseType> items)
    {
      // Awaited form of DeleteAll. The items are converted in the same way.
      return await orm.DeleteAllAsync(Utilities.ConvertAll<SCExerciseType, RecordData>(items, GetRecordData));
    }
    #region Internal Helper Methods
    /// <summary>
    /// Casts a specific type - <see cref="SCExerciseTypeFieldIndex"/> - to int.
    /// </summary>
    /// <param name="index">The index to cast.</param>
    /// <returns>Returns an integer which represents the index.</returns>
    private static int CastFieldIndexToInt(SCExerciseTypeFieldIndex index)
    {
      // The ORM works with plain column positions, so the numeric value of each enum member must
      // match the position of its column in the record.
      return (int)index;
    }
    /// <summary>
    /// Gets the record data for a given item.
    /// </summary>
    /// <param name="item">The item to get the data from.</param>
    /// <returns>Returns the record data of the item.</returns>
    private static RecordData GetRecordData(SCExerciseType item)
    {
      // Used as a converter delegate by the bulk methods, so the ORM receives the items' own
      // RecordData instances.
      return item.RecordData;
    }
    #endregion
  }
}
