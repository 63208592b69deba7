namespace FenlaNor.AMS.Metadata
{
  using System;
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using DalneTor.Core;
  using DalneTor.Metadata;

  /// <summary>
  /// ORM extension methods for <seealso cref="SCOneRMTag"/>.
  /// </summary>
  public static class SCOneRMTagOrm
  {
    /// <summary>
    /// Find (load) a <seealso cref="SCOneRMTag"/> record from a database using its key value(s).
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static bool Find(
      this SCOneRMTag item, IOrm orm, int oneRMTag, bool mustBeFound)
    {
      return item.Find(orm, oneRMTag, mustBeFound, null);
    }

    /// <summary>
    /// Asynchronously find (load) a <seealso cref="SCOneRMTag"/> record from a database using its key value(s).
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A task for a value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static Task<bool> FindAsync(
      this SCOneRMTag item, IOrm orm, int oneRMTag, bool mustBeFound)
    {
      return item.FindAsync(orm, oneRMTag, mustBeFound, null);
    }

    /// <summary>
    /// Find (load) a <seealso cref="SCOneRMTag"/> record from a database using its key value(s).
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static bool Find(
      this SCOneRMTag item, IOrm orm, int oneRMTag, bool mustBeFound, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The current key is saved first so that a lookup that finds nothing leaves the item holding
      // the key it had before the call.
      int savedOneRMTag;
      item.GetKey(out savedOneRMTag);
      // The key must be set before Select, because Select reads the key straight from the item's
      // record data to build the lookup.
      item.SetKey(oneRMTag);
      // If Select throws (not found with mustBeFound set, or several rows for one key), the saved
      // key is never restored and the item keeps the requested key.
      if (item.Select(orm, mustBeFound, fieldIndexes))
      {
        // On success the item holds the requested key plus the loaded fields; with a field list,
        // fields outside it stay uninitialized.
        return true;
      }
      else
      {
        // The key is restored only on a plain false return, so the caller's item looks unchanged
        // apart from any partial load by Select.
        item.SetKey(savedOneRMTag);
        return false;
      }
    }

    /// <summary>
    /// Asynchronously find (load) a <seealso cref="SCOneRMTag"/> record from a database using its key value(s).
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A task for a value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static async Task<bool> FindAsync(
      this SCOneRMTag item, IOrm orm, int oneRMTag, bool mustBeFound, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The async form keeps the same rule as Find: save the key, look up, and restore the key
      // only on a false return.
      int savedOneRMTag;
      item.GetKey(out savedOneRMTag);
      item.SetKey(oneRMTag);
      // The key stays set across the await, so the item must not be shared with other code while
      // the lookup runs.
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
      {
        return true;
      }
      else
      {
        // An exception thrown from the awaited Select skips this restore, as in the synchronous
        // form.
        item.SetKey(savedOneRMTag);
        return false;
      }
    }

    /// <summary>
    /// Uses the data in an already initialized <seealso cref="SCOneRMTag"/> object's key fields
    /// to Find (load) the complete <seealso cref="SCOneRMTag"/> record from a database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static bool Select(
      this SCOneRMTag item, IOrm orm, bool mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }

    /// <summary>
    /// Uses the data in an already initialized <seealso cref="SCOneRMTag"/> object's key fields
    /// to asynchronously Find (load) the complete <seealso cref="SCOneRMTag"/> record from a database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A task for a value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static Task<bool> SelectAsync(
      this SCOneRMTag item, IOrm orm, bool mustBeFound)
    {
      return item.SelectAsync(orm, mustBeFound, null);
    }

    /// <summary>
    /// Uses the data in an already initialized <seealso cref="SCOneRMTag"/> object's key fields
    /// to Find (load) the complete <seealso cref="SCOneRMTag"/> record from a database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static bool Select(
      this SCOneRMTag item, IOrm orm, bool mustBeFound, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The lookup is driven by the key already in the record data, so call SetKey or Find first.
      // The field list is turned into plain ints; a null list means no restriction, as the
      // parameter docs describe.
      return orm.Select(item.RecordData, mustBeFound, "SCOneRMTag", Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Uses the data in an already initialized <seealso cref="SCOneRMTag"/> object's key fields
    /// to asynchronously Find (load) the complete <seealso cref="SCOneRMTag"/> record from a database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to find/fill.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="mustBeFound">Indicates whether an exception is to be thrown if the record is not found.</param>
    /// <returns>A task for a value indicating whether the record was found.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not found and <paramref name="mustBeFound"/> is <see langword="true"/>.</exception>
    /// <exception cref="DuplicateKeyException">If multiple records found.</exception>
    public static Task<bool> SelectAsync(
      this SCOneRMTag item, IOrm orm, bool mustBeFound, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The same key-driven lookup as Select, with the key read from the item's record data when
      // the call is made.
      return orm.SelectAsync(item.RecordData, mustBeFound, "SCOneRMTag", Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Save a new <seealso cref="SCOneRMTag"/> record to the database using SQL as an INSERT.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key.</exception>
    public static void AddNew(
      this SCOneRMTag item, IOrm orm)
    {
      item.AddNew(orm, null);
    }

    /// <summary>
    /// Asynchronously save a new <seealso cref="SCOneRMTag"/> record to the database using SQL as an INSERT.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <returns>A task.</returns>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key.</exception>
    public static Task AddNewAsync(
      this SCOneRMTag item, IOrm orm)
    {
      return item.AddNewAsync(orm, null);
    }

    /// <summary>
    /// Save a new <seealso cref="SCOneRMTag"/> record to the database using SQL as an INSERT.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are saved in the database, allowing columns default values to be used instead.</param>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key.</exception>
    public static void AddNew(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // All fields are written unless a field list is given; fields left out take the column
      // defaults in the database.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously save a new <seealso cref="SCOneRMTag"/> record to the database using SQL as an INSERT.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are saved in the database, allowing columns default values to be used instead.</param>
    /// <returns>A task.</returns>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key.</exception>
    public static async Task AddNewAsync(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The insert runs on the item's own record data, so changing the item before the task
      // completes can change what is written.
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Update an existing <seealso cref="SCOneRMTag"/> record to the database using SQL as an UPDATE, throwing an exception if the
    /// record is not already present.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <returns><see langword="true"/> if the record was updated, <see langword="false"/> if it was not changed in the database.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not already present and no UPDATE can be issued.</exception>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key as another one.</exception>
    public static bool Update(
      this SCOneRMTag item, IOrm orm)
    {
      return item.Update(orm, null);
    }

    /// <summary>
    /// Asynchronously update an existing <seealso cref="SCOneRMTag"/> record to the database using SQL as an UPDATE, throwing an exception if the
    /// record is not already present.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <returns>A task for a value indicating whether the record was updated or not.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not already present and no UPDATE can be issued.</exception>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key as another one.</exception>
    public static Task<bool> UpdateAsync(
      this SCOneRMTag item, IOrm orm)
    {
      return item.UpdateAsync(orm, null);
    }

    /// <summary>
    /// Update an existing <seealso cref="SCOneRMTag"/> record to the database using SQL as an UPDATE, throwing an exception if the
    /// record is not already present.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged in the database.</param>
    /// <returns>A value indicating whether the record was updated or not.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not already present and no UPDATE can be issued.</exception>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key as another one.</exception>
    public static bool Update(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // Only the listed fields are written when a list is given; the rest stay as they are in the
      // database row.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously update an existing <seealso cref="SCOneRMTag"/> record to the database using SQL as an UPDATE, throwing an exception if the
    /// record is not already present.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged in the database.</param>
    /// <returns>A task for a value indicating whether the record was updated or not.</returns>
    /// <exception cref="RecordNotFoundException">If the record is not already present and no UPDATE can be issued.</exception>
    /// <exception cref="DuplicateKeyException">If a record already exists in the database with the same key as another one.</exception>
    public static Task<bool> UpdateAsync(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Save a <seealso cref="SCOneRMTag"/> record either as new or update the existing record, using SQL as an INSERT/UPDATE.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <returns><see langword="true"/> if the record was updated, <see langword="false"/> if it was not changed in the database.</returns>
    public static bool InsertOrUpdate(
      this SCOneRMTag item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, null);
    }

    /// <summary>
    /// Asynchronously save a <seealso cref="SCOneRMTag"/> record either as new or update the existing record, using SQL as an INSERT/UPDATE.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <returns>A task for a value indicating whether the record was updated or not.</returns>
    public static Task<bool> InsertOrUpdateAsync(
      this SCOneRMTag item, IOrm orm)
    {
      return item.InsertOrUpdateAsync(orm, null);
    }

    /// <summary>
    /// Save a <seealso cref="SCOneRMTag"/> record either as new or update the existing record, using SQL as an INSERT/UPDATE.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged or use table defaults in the database, if the record needs to be inserted instead.</param>
    /// <returns><see langword="true"/> if the record was updated, <see langword="false"/> if it was not changed in the database.</returns>
    public static bool InsertOrUpdate(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // With a field list, an update leaves the other columns unchanged and an insert lets them
      // take table defaults.
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously save a <seealso cref="SCOneRMTag"/> record either as new or update the existing record, using SQL as an INSERT/UPDATE.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to save.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged or use table defaults in the database, if the record needs to be inserted instead.</param>
    /// <returns>A task for a value indicating whether the record was updated or not.</returns>
    public static Task<bool> InsertOrUpdateAsync(
      this SCOneRMTag item, IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Deletes a <seealso cref="SCOneRMTag"/> item from the database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to delete.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="mustSucceed">Indicates if an exception should be thrown if the record
    /// does not exist.</param>
    /// <returns><see langword="true"/> if the record was deleted, <see langword="false"/> if it does not exist on return from
    /// and the record already doesn't exist and <paramref name="mustSucceed"/> was <see langword="false"/> or the record
    /// ignored deletion because it has triggers.</returns>
    public static bool Delete(
      this SCOneRMTag item, IOrm orm, bool mustSucceed)
    {
      // The row to delete is picked by the key in the record data; the other field values play no
      // part here.
      return orm.Delete(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Asynchronously deletes a <seealso cref="SCOneRMTag"/> item from the database.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to delete.</param>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="mustSucceed">Indicates if an exception should be thrown if the record
    /// does not exist.</param>
    /// <returns>A task for a value indicating whether the record was deleted or not.  If <see langword="true"/>, the record has
    /// been deleted; if <see langword="false"/>, then the record already didn't exist and <paramref name="mustSucceed"/> was <see langword="false"/>
    /// or the record ignored deletion because it has triggers.</returns>
    public static Task<bool> DeleteAsync(
      this SCOneRMTag item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes a specified <seealso cref="SCOneRMTag"/> item from the database.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="mustSucceed">Indicates if an exception should be thrown if the record
    /// does not exist.</param>
    /// <returns><see langword="true"/> if the record was deleted, <see langword="false"/> if it does not exist on return from
    /// and the record already doesn't exist and <paramref name="mustSucceed"/> was <see langword="false"/> or the record
    /// ignored deletion because it has triggers.</returns>
    public static bool Delete(IOrm orm,
      int oneRMTag, bool mustSucceed)
    {
      // A new item is built so only the key needs to be known; every other field keeps its default
      // value.
      var item = new SCOneRMTag();
      // Setting the key is enough for the delete, which looks the row up by key alone.
      item.SetKey(oneRMTag);
      return item.Delete(orm, mustSucceed);
    }

    /// <summary>
    /// Asynchronously deletes a specified <seealso cref="SCOneRMTag"/> item from the database.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="oneRMTag">The key field value.</param>
    /// <param name="mustSucceed">Indicates if an exception should be thrown if the record
    /// does not exist.</param>
    /// <returns>A task for a value indicating whether the record was deleted or not.  If <see langword="true"/>, the record has
    /// been deleted; if <see langword="false"/>, then the record already didn't exist and <paramref name="mustSucceed"/> was <see langword="false"/>
    /// or the record ignored deletion because it has triggers.</returns>
    public static Task<bool> DeleteAsync(IOrm orm,
      int oneRMTag, bool mustSucceed)
    {
      // The same key-only item as in Delete, built so the caller needs no loaded record.
      var item = new SCOneRMTag();
      item.SetKey(oneRMTag);
      return item.DeleteAsync(orm, mustSucceed);
    }

    /// <summary>
    /// Sets the key field(s) of the <seealso cref="SCOneRMTag"/> item.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to update.</param>
    /// <param name="oneRMTag">The key field value.</param>
    public static void SetKey(
      this SCOneRMTag item, int oneRMTag)
    {
      // This is the only key field, so setting it fully defines which row Find, Select and Delete
      // work on.
      item.OneRMTag = oneRMTag;
    }

    /// <summary>
    /// Gets the key field(s) of the <seealso cref="SCOneRMTag"/> item.
    /// </summary>
    /// <param name="item">The <seealso cref="SCOneRMTag"/> item to obtain the keys from.</param>
    /// <param name="oneRMTag">The key field value.</param>
    public static void GetKey(
      this SCOneRMTag item, out int oneRMTag)
    {
      // Find uses this to save the key before it overwrites it.
      oneRMTag = item.OneRMTag;
    }

    /// <summary>
    /// Finds all <seealso cref="SCOneRMTag"/> items matching a given condition.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="sqlCondition">A valid SQL sub-expression logically ANDed in the WHERE clause of the final SQL to indicate
    /// further filtering of the records.  If <see langword="null"/>, then all records are retrieved up to a maximum of
    /// <paramref name="topLimitCount"/>.  If not <see langword="null"/>, this condition should begin with a WHERE, HAVING, JOIN,
    /// FROM or more elaborate SQL <i>anything-but-SELECT</i> clause such as INNER JOIN, OUTER JOIN, etc.  This clause
    /// can be something as simple as "WHERE fldFirstName = 'Fred'" or more sophisticated such as
    /// "INNER JOIN tblWorkOrders ON tblWorkOrders.fldWorkOrderID = tblInvoices.fldWorkOrderID
    /// WHERE tblWorkOrders.fldFirstName = 'Fred' AND tblInvoices.fldTotal BETWEEN 100.00 AND 1000.00".
    /// Note that to simply apply a filter, the table name does not need to be specified, but if complex conditions are used involving
    /// more than one table in joins, all table names should be used explicitly on all fields to avoid ambiguities.<br />
    /// The <paramref name="sqlCondition"/> must not be literal
    /// SQL from an untrusted source, i.e. it must not come from user input, but rather be composed in code.  SQL injection
    /// may be possible if the non-literal is (partially) user-supplied.</param>
    /// <param name="orderByFieldIndexes">An optional order by list of <seealso cref="SCOneRMTagFieldIndex"/> field indexes.
    /// Note that this is meant to be a hard list of field values and not just field names that is built in code and
    /// not raw SQL.</param>
    /// <param name="topLimitCount">A maximum number of records to return.</param>
    /// <returns>An array of <seealso cref="SCOneRMTag"/> items.</returns>
    public static SCOneRMTag[] FindAll(IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCOneRMTagFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      // Distinct is off by default, so duplicate rows are returned as they are.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Asynchronously finds all <seealso cref="SCOneRMTag"/> items matching a given condition.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="sqlCondition">A valid SQL sub-expression logically ANDed in the WHERE clause of the final SQL to indicate
    /// further filtering of the records.  If <see langword="null"/>, then all records are retrieved up to a maximum of
    /// <paramref name="topLimitCount"/>.  If not <see langword="null"/>, this condition should begin with a WHERE, HAVING, JOIN,
    /// FROM or more elaborate SQL <i>anything-but-SELECT</i> clause such as INNER JOIN, OUTER JOIN, etc.  This clause
    /// can be something as simple as "WHERE fldFirstName = 'Fred'" or more sophisticated such as
    /// "INNER JOIN tblWorkOrders ON tblWorkOrders.fldWorkOrderID = tblInvoices.fldWorkOrderID
    /// WHERE tblWorkOrders.fldFirstName = 'Fred' AND tblInvoices.fldTotal BETWEEN 100.00 AND 1000.00".
    /// Note that to simply apply a filter, the table name does not need to be specified, but if complex conditions are used involving
    /// more than one table in joins, all table names should be used explicitly on all fields to avoid ambiguities.<br />
    /// The <paramref name="sqlCondition"/> must not be literal
    /// SQL from an untrusted source, i.e. it must not come from user input, but rather be composed in code.  SQL injection
    /// may be possible if the non-literal is (partially) user-supplied.</param>
    /// <param name="orderByFieldIndexes">An optional order by list of <seealso cref="SCOneRMTagFieldIndex"/> field indexes.
    /// Note that this is meant to be a hard list of field values and not just field names that is built in code and
    /// not raw SQL.</param>
    /// <param name="topLimitCount">A maximum number of records to return.</param>
    /// <returns>An async task for an array of <seealso cref="SCOneRMTag"/> items.</returns>
    public static Task<SCOneRMTag[]> FindAllAsync(IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCOneRMTagFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      // Distinct is off by default, as in the synchronous FindAll.
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Finds all <seealso cref="SCOneRMTag"/> items matching a given condition.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="sqlCondition">A valid SQL sub-expression logically ANDed in the WHERE clause of the final SQL to indicate
    /// further filtering of the records.  If <see langword="null"/>, then all records are retrieved up to a maximum of
    /// <paramref name="topLimitCount"/>.  If not <see langword="null"/>, this condition should begin with a WHERE, HAVING, JOIN,
    /// FROM or more elaborate SQL <i>anything-but-SELECT</i> clause such as INNER JOIN, OUTER JOIN, etc.  This clause
    /// can be something as simple as "WHERE fldFirstName = 'Fred'" or more sophisticated such as
    /// "INNER JOIN tblWorkOrders ON tblWorkOrders.fldWorkOrderID = tblInvoices.fldWorkOrderID
    /// WHERE tblWorkOrders.fldFirstName = 'Fred' AND tblInvoices.fldTotal BETWEEN 100.00 AND 1000.00".
    /// Note that to simply apply a filter, the table name does not need to be specified, but if complex conditions are used involving
    /// more than one table in joins, all table names should be used explicitly on all fields to avoid ambiguities.<br />
    /// The <paramref name="sqlCondition"/> must not be literal
    /// SQL from an untrusted source, i.e. it must not come from user input, but rather be composed in code.  SQL injection
    /// may be possible if the non-literal is (partially) user-supplied.</param>
    /// <param name="orderByFieldIndexes">An optional order by list of <seealso cref="SCOneRMTagFieldIndex"/> field indexes.
    /// Note that this is meant to be a hard list of field values and not just field names that is built in code and
    /// not raw SQL.</param>
    /// <param name="topLimitCount">A maximum number of records to return.</param>
    /// <param name="distinct">Indicates whether the field values returned in each item are unique, i.e. each unique combination of field values shows up only once in the results.</param>
    /// <returns>An array of <seealso cref="SCOneRMTag"/> items.</returns>
    public static SCOneRMTag[] FindAll(IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCOneRMTagFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Each returned RecordData is wrapped by SCOneRMTag.Create, so every array element holds its
      // own row. The ordering and field lists are passed as ints and must be enum values, not raw
      // SQL.
      return Utilities.ConvertAll<RecordData, SCOneRMTag>(
        orm.ReadAll(SCOneRMTagMetadata.Invariant, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCOneRMTag.Create);
    }

    /// <summary>
    /// Asynchronously finds all <seealso cref="SCOneRMTag"/> items matching a given condition.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which fields
    /// are loaded from the database.  Only the specified fields will be loaded in the record data with the remainder remaining
    /// uninitialized (empty).</param>
    /// <param name="sqlCondition">A valid SQL sub-expression logically ANDed in the WHERE clause of the final SQL to indicate
    /// further filtering of the records.  If <see langword="null"/>, then all records are retrieved up to a maximum of
    /// <paramref name="topLimitCount"/>.  If not <see langword="null"/>, this condition should begin with a WHERE, HAVING, JOIN,
    /// FROM or more elaborate SQL <i>anything-but-SELECT</i> clause such as INNER JOIN, OUTER JOIN, etc.  This clause
    /// can be something as simple as "WHERE fldFirstName = 'Fred'" or more sophisticated such as
    /// "INNER JOIN tblWorkOrders ON tblWorkOrders.fldWorkOrderID = tblInvoices.fldWorkOrderID
    /// WHERE tblWorkOrders.fldFirstName = 'Fred' AND tblInvoices.fldTotal BETWEEN 100.00 AND 1000.00".
    /// Note that to simply apply a filter, the table name does not need to be specified, but if complex conditions are used involving
    /// more than one table in joins, all table names should be used explicitly on all fields to avoid ambiguities.<br />
    /// The <paramref name="sqlCondition"/> must not be literal
    /// SQL from an untrusted source, i.e. it must not come from user input, but rather be composed in code.  SQL injection
    /// may be possible if the non-literal is (partially) user-supplied.</param>
    /// <param name="orderByFieldIndexes">An optional order by list of <seealso cref="SCOneRMTagFieldIndex"/> field indexes.
    /// Note that this is meant to be a hard list of field values and not just field names that is built in code and
    /// not raw SQL.</param>
    /// <param name="topLimitCount">A maximum number of records to return.</param>
    /// <param name="distinct">Indicates whether the field values returned in each item are unique, i.e. each unique combination of field values shows up only once in the results.</param>
    /// <returns>An async task for an array of <seealso cref="SCOneRMTag"/> items.</returns>
    public static async Task<SCOneRMTag[]> FindAllAsync(IOrm orm, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCOneRMTagFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // The rows are read asynchronously and then wrapped one by one, as in the synchronous
      // FindAll.
      return Utilities.ConvertAll<RecordData, SCOneRMTag>(
        await orm.ReadAllAsync(SCOneRMTagMetadata.Invariant, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SCOneRMTag.Create);
    }

    /// <summary>
    /// Saves a group of <seealso cref="SCOneRMTag"/> items to the database as new records.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>The number of records actually inserted.  This is normally the same as the number of items
    /// as passed in the array but might be less if some of the items would not be stored due to triggers in
    /// the database.</returns>
    public static int InsertAll(IOrm orm, IList<SCOneRMTag> items)
    {
      return InsertAll(orm, items, null);
    }

    /// <summary>
    /// Asynchronously saves a group of <seealso cref="SCOneRMTag"/> items to the database as new records.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>An async task for the number of records actually inserted.  This is normally the same as the number of items
    /// as passed in the array but might be less if some of the items would not be stored due to triggers in
    /// the database.</returns>
    public static Task<int> InsertAllAsync(IOrm orm, IList<SCOneRMTag> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Saves a group of <seealso cref="SCOneRMTag"/> items to the database as new records.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are saved in the database, allowing columns default values to be used instead.</param>
    /// <returns>The number of records actually inserted.  This is normally the same as the number of items
    /// as passed in the array but might be less if some of the items would not be stored due to triggers in
    /// the database.</returns>
    public static int InsertAll(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The items are unwrapped to their record data, so the batch writes those objects and not
      // copies made here.
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously saves a group of <seealso cref="SCOneRMTag"/> items to the database as new records.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are saved in the database, allowing columns default values to be used instead.</param>
    /// <returns>An async task for the number of records actually inserted.  This is normally the same as the number of items
    /// as passed in the array but might be less if some of the items would not be stored due to triggers in
    /// the database.</returns>
    public static Task<int> InsertAllAsync(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The items are unwrapped to their record data, as in InsertAll; they should not be changed
      // while the task runs.
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Updates a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>The number of records actually updated.</returns>
    public static int UpdateAll(IOrm orm, IList<SCOneRMTag> items)
    {
      return UpdateAll(orm, items, null);
    }

    /// <summary>
    /// Asynchronously updates a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>An async task for the number of records actually updated.</returns>
    public static Task<int> UpdateAllAsync(IOrm orm, IList<SCOneRMTag> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// Updates a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged in the database.</param>
    /// <returns>The number of records actually updated.</returns>
    public static int UpdateAll(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // Each item is matched by its key; the result can be lower than the item count.
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously updates a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged in the database.</param>
    /// <returns>An async task for the number of records actually updated.</returns>
    public static Task<int> UpdateAllAsync(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // The record data is taken from the items when the call is made, not when the task finishes.
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// For each <seealso cref="SCOneRMTag"/> item in a given group, saves it as either a new or update an existing record.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>The number of records added or updated.</returns>
    public static int InsertOrUpdateAll(IOrm orm, IList<SCOneRMTag> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    /// <summary>
    /// Asynchronously, for each <seealso cref="SCOneRMTag"/> item in a given group, saves it as either a new or update an existing record.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <returns>An async task for the number of records added or updated.</returns>
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCOneRMTag> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// For each <seealso cref="SCOneRMTag"/> item in a given group, saves it as either a new or update an existing record.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged or use table defaults in the database, if the record needs to be inserted instead.</param>
    /// <returns>The number of records added or updated.</returns>
    public static int InsertOrUpdateAll(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // Each item is either inserted or updated; the result counts both kinds.
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Asynchronously, for each <seealso cref="SCOneRMTag"/> item in a given group, saves it as either a new or update an existing record.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to save.</param>
    /// <param name="fieldIndexes">An optional set of specific <seealso cref="SCOneRMTagFieldIndex"/> field indexes to limit which
    /// fields are written to the database, disregarding all other fields in the record and allowing ones not written
    /// to just remain unchanged or use table defaults in the database, if the record needs to be inserted instead.</param>
    /// <returns>An async task for the number of records added or updated.</returns>
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCOneRMTag> items, IEnumerable<SCOneRMTagFieldIndex> fieldIndexes)
    {
      // Items are matched by key, as in InsertOrUpdateAll.
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll<SCOneRMTagFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Deletes a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to delete.</param>
    /// <returns>The actual number of records deleted.</returns>
    public static int DeleteAll(IOrm orm, IList<SCOneRMTag> items)
    {
      // Only the key in each item's record data picks the row to delete.
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Asynchronously deletes a group of existing <seealso cref="SCOneRMTag"/> items in the database in a batch.
    /// </summary>
    /// <param name="orm">The <seealso cref="DalneTor.Metadata.IOrm"/> interface to use.</param>
    /// <param name="items">The list of <seealso cref="SCOneRMTag"/> items to delete.</param>
    /// <returns>An async task for the actual number of records deleted.</returns>
    public static Task<int> DeleteAllAsync(IOrm orm, IList<SCOneRMTag> items)
    {
      // Only the key in each item's record data picks the row to delete, as in DeleteAll.
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Enum values must equal field positions in the record data, because the ORM receives only the
    /// int.
    /// </summary>
    private static int CastFieldIndexToInt(SCOneRMTagFieldIndex index)
    {
      return (int)index;
    }

    /// <summary>
    /// Used to turn a list of items into record data for the batch calls, without copying the data.
    /// </summary>
    private static RecordData GetRecordData(SCOneRMTag item)
    {
      return item.RecordData;
    }
  }

  /// <summary>
  /// Implements a data container for a row of data from the "tblSCPersonOneRM" table in the database.
  /// </summary>
  public sealed class SCPersonOneRM
  {
    /// <summary>
    /// All field values live in this record; each property reads and writes a fixed position in it.
    /// </summary>
    private readonly RecordData _data;

    /// <summary>
    /// Initializes a new instance of the SCPersonOneRM class.
    /// </summary>
    public SCPersonOneRM()
    {
      // A new record is laid out by the table metadata, so it has all nine fields with their
      // declared defaults.
      _data = new RecordData(SCPersonOneRMMetadata.Invariant);
    }
    
    /// <summary>
    /// Initializes a new instance of the SCPersonOneRM class.
    /// </summary>
    /// <param name="data">The <see cref="RecordData"/> object containing the data.</param>
    public SCPersonOneRM(RecordData data)
    {
      // The record is checked against this table's metadata before it is kept, so a record built
      // for another table is not accepted here.
      Utilities.ValidateRecordData(data, SCPersonOneRMMetadata.Invariant);
      // The given record is kept as it is, not copied, so changes made through either reference
      // are seen by both.
      _data = data;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="SCPersonOneRM"/> class based on a shallow clone of the
    /// <see cref="RecordData"/> object containing the data from another instance of this class.
    /// </summary>
    /// <param name="data">The <see cref="RecordData"/> object containing the data.</param>
    /// <returns>A new SCPersonOneRM instance.</returns>
    public static SCPersonOneRM Create(RecordData data)
    {
      // Create wraps the record it is given; call Clone when a separate copy is needed.
      return new SCPersonOneRM(data);
    }

    /// <summary>
    /// Returns the the underlying <see cref="RecordData"/> object containing this item's data.
    /// </summary>
    public RecordData RecordData
    {
      get
      {
        return _data;
      }
    }

    /// <summary>
    /// Creates a clone of this object.
    /// </summary>
    public SCPersonOneRM Clone()
    {
      // Clone copies the underlying record first, so the new object does not share field values
      // with this one.
      return Create(_data.Clone());
    }
    
    /// <summary>
    /// Gets and sets the value of the "PersonOneRM" field.
    /// </summary>
    public int PersonOneRM
    {
      get
      {
        // Position 0 matches the first entry in GetFields, fldPersonOneRM; the property positions
        // must follow that order.
        return _data.GetInt32(0);
      }
      set
      {
        _data.SetInt32(0, value);
      }
    }
    
    /// <summary>
    /// Gets and sets the value of the "OneRM" field.
    /// </summary>
    public int OneRM
    {
      get
      {
        // Position 1 is fldOneRM, the field the first foreign key refers to by the same number.
        return _data.GetInt32(1);
      }
      set
      {
        _data.SetInt32(1, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "Person" field.
    /// </summary>
    public int Person
    {
      get
      {
        // Position 2 is fldPerson.
        return _data.GetInt32(2);
      }
      set
      {
        _data.SetInt32(2, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "Value" field.
    /// </summary>
    public double Value
    {
      get
      {
        // Position 3 is fldValue, the only double field; its declared default is 0.0.
        return _data.GetDouble(3);
      }
      set
      {
        _data.SetDouble(3, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "Creator" field.
    /// </summary>
    public int Creator
    {
      get
      {
        // Position 4 is fldCreator.
        return _data.GetInt32(4);
      }
      set
      {
        _data.SetInt32(4, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "ModifiedBy" field.
    /// </summary>
    public int ModifiedBy
    {
      get
      {
        // Position 5 is fldModifiedBy.
        return _data.GetInt32(5);
      }
      set
      {
        _data.SetInt32(5, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "DateCreatedUtc" field.
    /// </summary>
    public DateTime DateCreatedUtc
    {
      get
      {
        // Position 6 is fldDateCreatedUtc; an unset value holds FP.UnknownDate, the declared
        // default.
        return _data.GetDateTime(6);
      }
      set
      {
        _data.SetDateTime(6, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "DateModifiedUtc" field.
    /// </summary>
    public DateTime DateModifiedUtc
    {
      get
      {
        // Position 7 is fldDateModifiedUtc, with FP.UnknownDate as its default.
        return _data.GetDateTime(7);
      }
      set
      {
        _data.SetDateTime(7, value);
      }
    }

    /// <summary>
    /// Gets and sets the value of the "SourceDataDateUtc" field.
    /// </summary>
    public DateTime SourceDataDateUtc
    {
      get
      {
        // Position 8 is fldSourceDataDateUtc, the last field, with FP.UnknownDate as its default.
        return _data.GetDateTime(8);
      }
      set
      {
        _data.SetDateTime(8, value);
      }
    }
  }

  /// <summary>
  /// Defines the metadata for the "tblSCPersonOneRM" table in the database.
  /// </summary>
  public static class SCPersonOneRMMetadata
  {
    /// <summary>
    /// Gets the name of the table in the database.
    /// </summary>
    public const string TableName = "tblSCPersonOneRM";

    /// <summary>
    /// This must stay above _instance: static initializers run in the order they are written, and
    /// moving it below would pass null to RecordMetadata.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    /// <summary>
    /// The metadata is built from the invariant instance, so both singletons describe the same
    /// table layout.
    /// </summary>
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

    /// <summary>
    /// Gets a singleton RecordInvariantMetadata instance for the "tblSCPersonOneRM" table.
    /// </summary>
    public static RecordInvariantMetadata Invariant
    {
      get
      {
        return _invariantInstance;
      }
    }

    /// <summary>
    /// Gets a singleton RecordMetadata instance for the "tblSCPersonOneRM" table.
    /// </summary>
    public static RecordMetadata Instance
    {
      get
      {
        return _instance;
      }
    }

    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      // The invariant metadata puts together the name, fields, key, foreign keys and indexes;
      // field positions used elsewhere come from GetFields.
      return new RecordInvariantMetadata(
        TableName, 
        GetFields(), 
        GetPrimaryKey(), 
        GetForeignKeys(), 
        GetIndexes());
    }

    private static FieldInvariantMetadata[] GetFields()
    {
      // The array order sets each field's position: for example, fldValue is fourth and so has
      // position 3, which is the number the Value property uses. Reordering these entries moves
      // every property and foreign key reference.
      return new FieldInvariantMetadata[]
      {
        new FieldInvariantMetadata("fldPersonOneRM", FP.UnknownId),
        new FieldInvariantMetadata("fldOneRM", FP.UnknownId),
        new FieldInvariantMetadata("fldPerson", FP.UnknownId),
        new FieldInvariantMetadata("fldValue", 0.0),
        new FieldInvariantMetadata("fldCreator", FP.UnknownId),
        new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
        new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
        new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
        new FieldInvariantMetadata("fldSourceDataDateUtc", FP.UnknownDate)
    };
    }

    private static RecordPrimaryKey GetPrimaryKey()
    {
      // The key is given by a field position number, counted in the same way as the property
      // positions above.
      return new RecordPrimaryKey(1);
    }

    private static RecordIndex[] GetIndexes()
    {
      // No secondary indexes are declared for this table.
      return null;
    }
    
    private static RecordForeignKey[] GetForeignKeys()
    {
      // The first argument of each foreign key field is a position in GetFields; for example, 1 is
      // fldOneRM, which refers to tblSCOneRM.
      return new RecordForeignKey[]
      {
        new RecordForeignKey(new RecordForeignKeyField(1, "fldOneRM"), "tblSCOneRM"),
        new RecordForeignKey(new RecordForeignKeyField(2, "fldPerson"), "tblPerson"),
        new RecordForeignKey(new RecordForeignKeyField(4, "fldPerson"), "tblPerson"),
        new RecordForeignKey(new RecordForeignKeyField(5, "fldPerson"), "tblPerson"),
      };
    }
  }
}
