using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace FenlaNor.Central.Metadata
{
  /// <summary>
  /// Extension methods that map SiteReference items onto IOrm calls for the "SiteReference" table.
  /// Each optional field list is converted to int indexes before the call; a null list stays null,
  /// which the overloads without a list rely on to mean all fields.
  /// </summary>
  public static class SiteReferenceOrm
  {
    #region Find

    /// <summary>
    /// Selects the item given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static bool Find(this SiteReference item, IOrm orm, int siteReferenceId, bool mustBeFound)
    {
      // Passing a null field list selects every field, so this overload loads the whole record.
      return Find(item, orm, siteReferenceId, mustBeFound, null);
    }

    /// <summary>
    /// Selects the item given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> FindAsync(this SiteReference item, IOrm orm, int siteReferenceId, bool mustBeFound)
    {
      // Same as the blocking overload: a null field list selects every field.
      return FindAsync(item, orm, siteReferenceId, mustBeFound, null);
    }

    /// <summary>
    /// Selects some of the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static bool Find(this SiteReference item, IOrm orm, int siteReferenceId, bool mustBeFound, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // Save the item's key:
      int savedSiteReferenceId;
      // The current key is saved first so that a failed lookup leaves the item pointing at the
      // record it had before. Without this, a miss would leave the searched id in the item.
      item.GetKey(out savedSiteReferenceId);
      // Set the new key:
      item.SetKey(siteReferenceId);
      // Select the item:
      bool recordExists = item.Select(orm, mustBeFound, fieldIndexes);
      // On success the new key stays set and the selected fields are loaded into the item. Fields
      // outside a partial field list keep whatever values they held before.
      if (recordExists)
        return true;

      // Restore the original key:
      item.SetKey(savedSiteReferenceId);
      // A false result only happens when mustBeFound did not make Select report the miss some
      // other way. The key is restored, but any fields Select wrote on the miss are not rolled
      // back here.
      return false;
    }

    /// <summary>
    /// Selects some of the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static async Task<bool> FindAsync(this SiteReference item, IOrm orm, int siteReferenceId, bool mustBeFound, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // Save the item's key:
      int savedSiteReferenceId;
      // The key is saved before the await, and the item is changed across it. Callers must not use
      // the same item from another task until this completes.
      item.GetKey(out savedSiteReferenceId);
      // Set the new key:
      item.SetKey(siteReferenceId);
      // Select the item:
      bool recordExists = await item.SelectAsync(orm, mustBeFound, fieldIndexes);
      // The searched key is kept only when the record exists. Otherwise it is put back below.
      if (recordExists)
        return true;

      // Restore the original key:
      item.SetKey(savedSiteReferenceId);
      // Same rule as the blocking Find: on a miss the original key is restored and false is
      // returned.
      return false;
    }

    #endregion Find

    #region Select

    /// <summary>
    /// Selects all the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static bool Select(this SiteReference item, IOrm orm, bool mustBeFound)
    {
      // A null field list means all fields.
      return Select(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// Selects all the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> SelectAsync(this SiteReference item, IOrm orm, bool mustBeFound)
    {
      // A null field list means all fields.
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// Selects some of the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static bool Select(this SiteReference item, IOrm orm, bool mustBeFound, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The lookup uses the key already stored in RecordData, so SetKey must be called first. The
      // table name passed here must match the one the record data was built for.
      return orm.Select(item.RecordData, mustBeFound, "SiteReference", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Selects some of the item's fields given the item's primary key.
    /// </summary>
    /// <returns>
    /// <b>True</b> if item was found; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> SelectAsync(this SiteReference item, IOrm orm, bool mustBeFound, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The key must already be set on the item, as for the blocking Select.
      return orm.SelectAsync(item.RecordData, mustBeFound, "SiteReference", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    #endregion Select

    #region AddNew

    /// <summary>
    /// Adds the item as a new record.
    /// </summary>
    public static void AddNew(this SiteReference item, IOrm orm)
    {
      // A null field list means every field is written in the INSERT.
      AddNew(item, orm, null);
    }

    /// <summary>
    /// Adds the item as a new record.
    /// </summary>
    public static Task AddNewAsync(this SiteReference item, IOrm orm)
    {
      // A null field list means every field is written in the INSERT.
      return AddNewAsync(item, orm, null);
    }

    /// <summary>
    /// Adds the item as a new record.
    /// </summary>
    public static void AddNew(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // With a partial field list, only those columns are written, and the rest take their
      // database defaults.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Adds the item as a new record.
    /// </summary>
    public static async Task AddNewAsync(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // This method is async only to await the insert. The task completes after the insert, and
      // any failure surfaces when it is awaited.
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    #endregion AddNew

    #region Update

    /// <summary>
    /// Updates all the item's fields in the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static bool Update(this SiteReference item, IOrm orm)
    {
      // A null field list means every field is written back.
      return Update(item, orm, null);
    }

    /// <summary>
    /// Updates all the item's fields in the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> UpdateAsync(this SiteReference item, IOrm orm)
    {
      // A null field list means every field is written back.
      return UpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Updates the item's field values in the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static bool Update(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The record is matched by the key stored in the item. Only the listed fields are changed;
      // with null, all are.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Updates the item's field values in the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> UpdateAsync(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The record is matched by the key stored in the item, as in Update.
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    #endregion Update

    #region InsertOrUpdate

    /// <summary>
    /// Combines AddNew and Update operations. Use when the item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// <b>True</b> if INSERT was performed; <b>false</b> if UPDATE was performed.
    /// </returns>
    public static bool InsertOrUpdate(this SiteReference item, IOrm orm)
    {
      // A null field list means every field.
      return InsertOrUpdate(item, orm, null);
    }

    /// <summary>
    /// Combines AddNew and Update operations. Use when the item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// <b>True</b> if INSERT was performed; <b>false</b> if UPDATE was performed.
    /// </returns>
    public static Task<bool> InsertOrUpdateAsync(this SiteReference item, IOrm orm)
    {
      // A null field list means every field.
      return InsertOrUpdateAsync(item, orm, null);
    }

    /// <summary>
    /// Combines AddNew and Update operations. Use when the item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// <b>True</b> if INSERT was performed; <b>false</b> if UPDATE was performed.
    /// </returns>
    public static bool InsertOrUpdate(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The ORM decides between INSERT and UPDATE. The returned bool tells which one ran, not
      // whether a row changed.
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Combines AddNew and Update operations. Use when the item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// <b>True</b> if INSERT was performed; <b>false</b> if UPDATE was performed.
    /// </returns>
    public static Task<bool> InsertOrUpdateAsync(this SiteReference item, IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The returned bool tells INSERT (true) from UPDATE (false), as in the blocking version.
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    #endregion InsertOrUpdate

    #region Delete

    /// <summary>
    /// Deletes the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static bool Delete(this SiteReference item, IOrm orm, bool mustSucceed)
    {
      // Only the key in RecordData identifies the row. mustSucceed controls whether a missing row
      // counts as a failure.
      return orm.Delete(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes the record with the matching primary key column values.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation must have affected at least one record and did; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> DeleteAsync(this SiteReference item, IOrm orm, bool mustSucceed)
    {
      // The row is identified by the item's key alone. Other field values are ignored.
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes the item's matching record from persistent storage.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation was successful; either record was deleted or did not exist and operation was requested not to fail if record not found; otherwise <b>false</b>.
    /// </returns>
    public static bool Delete(IOrm orm, int siteReferenceId, bool mustSucceed)
    {
      // A fresh item holds default field values. Only the key is set, which is all Delete needs to
      // find the row.
      SiteReference item = new SiteReference();
      // This must run before the delete, or the default key would be matched instead.
      item.SetKey(siteReferenceId);
      return Delete(item, orm, mustSucceed);
    }

    /// <summary>
    /// Deletes the item's matching record from persistent storage.
    /// </summary>
    /// <returns>
    /// <b>True</b> if operation was successful; either record was deleted or did not exist and operation was requested not to fail if record not found; otherwise <b>false</b>.
    /// </returns>
    public static Task<bool> DeleteAsync(IOrm orm, int siteReferenceId, bool mustSucceed)
    {
      // Only the key is set. The other defaults are irrelevant to the delete.
      SiteReference item = new SiteReference();
      item.SetKey(siteReferenceId);
      return DeleteAsync(item, orm, mustSucceed);
    }

    #endregion Delete

    #region Key

    /// <summary>
    /// Sets values of all the identifying fields.
    /// </summary>
    public static void SetKey(this SiteReference item, int siteReferenceId)
    {
      // The primary key is just the single SiteReferenceId, so this sets the whole key.
      item.SiteReferenceId = siteReferenceId;
    }

    /// <summary>
    /// Gets values of all the identifying fields.
    /// </summary>
    public static void GetKey(this SiteReference item, out int siteReferenceId)
    {
      // Reads the single-field key, used by Find to save and restore it.
      siteReferenceId = item.SiteReferenceId;
    }

    #endregion Key

    #region Vector

    /// <summary>
    /// Selects matching records and populates an array of items.
    /// </summary>
    /// <returns>
    /// A new array of items with all the selected records.
    /// </returns>
    public static SiteReference[] FindAll(IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteReferenceFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      // distinct is false, so duplicate rows are kept.
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Selects matching records and populates an array of items.
    /// </summary>
    /// <returns>
    /// A new array of items with all the selected records.
    /// </returns>
    public static Task<SiteReference[]> FindAllAsync(IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteReferenceFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      // distinct is false, so duplicate rows are kept.
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Selects matching records and populates an array of items.
    /// </summary>
    /// <returns>
    /// A new array of items with all the selected records.
    /// </returns>
    public static SiteReference[] FindAll(IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteReferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Each returned row is wrapped by SiteReference.Create into a new item. sqlCondition is
      // passed through as raw SQL text. Null field and order lists stay null when passed to
      // ReadAll.
      return Utilities.ConvertAll(orm.ReadAll(SiteReferenceMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), SiteReference.Create);
    }

    /// <summary>
    /// Selects matching records and populates an array of items.
    /// </summary>
    /// <returns>
    /// A new array of items with all the selected records.
    /// </returns>
    public static async Task<SiteReference[]> FindAllAsync(IOrm orm, IEnumerable<SiteReferenceFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SiteReferenceFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Same as FindAll: the rows are read, then each is wrapped into a SiteReference.
      return Utilities.ConvertAll((await orm.ReadAllAsync(SiteReferenceMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct)), SiteReference.Create);
    }

    /// <summary>
    /// Adds all the items as new records.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int InsertAll(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means every field of every item is inserted.
      return InsertAll(orm, items, null);
    }

    /// <summary>
    /// Adds all the items as new records.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> InsertAllAsync(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means every field of every item is inserted.
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Adds all the items as new records.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int InsertAll(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The items are reduced to their RecordData in list order, and the same field list applies
      // to all of them.
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Adds all the items as new records.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> InsertAllAsync(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The same field list applies to every item.
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Updates all the items. This method issues a separate UPDATE command for each item in the input array.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int UpdateAll(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means all fields are updated.
      return UpdateAll(orm, items, null);
    }

    /// <summary>
    /// Updates all the items. This method issues a separate UPDATE command for each item in the input array.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> UpdateAllAsync(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means all fields are updated.
      return UpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// Updates all the items. This method issues a separate UPDATE command for each item in the input array.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int UpdateAll(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The count returned is records affected, which can be lower than items.Count when some keys
      // match no row.
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Updates all the items. This method issues a separate UPDATE command for each item in the input array.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> UpdateAllAsync(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The count returned is records affected, not items processed.
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Combines InsertAll and UpdateAll operations. Use when an item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int InsertOrUpdateAll(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means all fields.
      return InsertOrUpdateAll(orm, items, null);
    }

    /// <summary>
    /// Combines InsertAll and UpdateAll operations. Use when an item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SiteReference> items)
    {
      // A null field list means all fields.
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    /// <summary>
    /// Combines InsertAll and UpdateAll operations. Use when an item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int InsertOrUpdateAll(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // The ORM chooses insert or update for each item. The total of affected records is returned.
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Combines InsertAll and UpdateAll operations. Use when an item's primary key value may not be set.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SiteReference> items, IEnumerable<SiteReferenceFieldIndex> fieldIndexes)
    {
      // Insert or update is decided per item by the ORM.
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Deletes the item all records with the matching primary keys.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static int DeleteAll(IOrm orm, IList<SiteReference> items)
    {
      // Rows are matched by each item's key. Keys that match no row add nothing to the count.
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Deletes the item all records with the matching primary keys.
    /// </summary>
    /// <returns>
    /// Number of records affected.
    /// </returns>
    public static Task<int> DeleteAllAsync(IOrm orm, IList<SiteReference> items)
    {
      // Rows are matched by each item's key only.
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// The enum values are used directly as field positions in RecordData, so their order must
    /// match the field order in the metadata.
    /// </summary>
    private static int CastFieldIndexToInt(SiteReferenceFieldIndex index)
    {
      return ((int)(index));
    }

    /// <summary>
    /// Used to turn item lists into RecordData for the batch calls without copying field values.
    /// </summary>
    private static RecordData GetRecordData(SiteReference item)
    {
      return item.RecordData;
    }

    #endregion Vector
  }
}
