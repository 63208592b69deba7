/*
 * Extension and static methods that move Country records between the object and an IOrm, each in a
 * blocking and a Task-returning form. Calls hand the orm either a Country's RecordData or, for
 * FindAll, CountryMetadata.Invariant, and where columns can be chosen a list of CountryFieldIndex
 * values cast to int by CastFieldIndexToInt. The shorter overloads fill in defaults (null field
 * list, null original item, licence number 0, distinct false) and forward to the full overload.
 * AddNew, InsertOrUpdate and, when a change is found, Update stamp UpdateDateTimeUtc on the item
 * itself before calling the orm. A positive licence number also sets UpdateLicenceNumber, so the
 * caller's object keeps the stamp afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public static class CountryOrm {
    public static bool Find(this Country item, IOrm orm, int countryId, bool mustBeFound) {
      return Find(item, orm, countryId, mustBeFound, null);
    }

    public static Task<bool> FindAsync(this Country item, IOrm orm, int countryId, bool mustBeFound) {
      return FindAsync(item, orm, countryId, mustBeFound, null);
    }

    /// <summary>
    /// Loads a Country by key into an existing item. The key is swapped to countryId and Select
    /// runs; on a false result the earlier key is put back, so the item is left keyed as before. On
    /// true the item keeps countryId. For example, an item holding CountryId 5 that is asked for 9,
    /// with Select returning false, ends up with CountryId 5 again.
    /// </summary>
    public static bool Find(this Country item, IOrm orm, int countryId, bool mustBeFound,
      IEnumerable<CountryFieldIndex> fieldIndexes) {
      // The current key is saved before SetKey overwrites it, since this is the only copy of the
      // old value for the restore below.
      int savedCountryId;
      item.GetKey(out savedCountryId);
      item.SetKey(countryId);
      if (item.Select(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(savedCountryId);
      return false;
    }

    /// <summary>
    /// Same swap-and-restore as Find. The restore runs only after the awaited SelectAsync
    /// completes, so the item holds countryId while the query is in flight.
    /// </summary>
    public static async Task<bool> FindAsync(this Country item, IOrm orm, int countryId, bool mustBeFound,
      IEnumerable<CountryFieldIndex> fieldIndexes) {
      int savedCountryId;
      item.GetKey(out savedCountryId);
      item.SetKey(countryId);
      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
        return true;
      item.SetKey(savedCountryId);
      return false;
    }

    public static bool Select(this Country item, IOrm orm, bool mustBeFound) {
      return Select(item, orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this Country item, IOrm orm, bool mustBeFound) {
      return SelectAsync(item, orm, mustBeFound, null);
    }

    /// <summary>
    /// Passes item.RecordData to orm.Select under the table name "Country". The bool result and the
    /// handling of mustBeFound are the orm's.
    /// </summary>
    public static bool Select(this Country item, IOrm orm, bool mustBeFound,
      IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.Select(item.RecordData, mustBeFound, "Country",
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Returns the orm's task directly rather than awaiting it, so nothing here runs after the
    /// query.
    /// </summary>
    public static Task<bool> SelectAsync(this Country item, IOrm orm, bool mustBeFound,
      IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.SelectAsync(item.RecordData, mustBeFound, "Country",
        Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// In the AddNew overloads, a licence number of 0 leaves UpdateLicenceNumber untouched, and a
    /// missing field list is passed on as null.
    /// </summary>
    public static void AddNew(this Country item, IOrm orm) {
      AddNew(item, orm, null, 0);
    }

    public static Task AddNewAsync(this Country item, IOrm orm) {
      return AddNewAsync(item, orm, null, 0);
    }

    public static void AddNew(this Country item, IOrm orm, int licenceNumber) {
      AddNew(item, orm, null, licenceNumber);
    }

    public static Task AddNewAsync(this Country item, IOrm orm, int licenceNumber) {
      return AddNewAsync(item, orm, null, licenceNumber);
    }

    public static void AddNew(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      AddNew(item, orm, fieldIndexes, 0);
    }

    public static Task AddNewAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return AddNewAsync(item, orm, fieldIndexes, 0);
    }

    /// <summary>
    /// Stamps the item, then inserts it. A licenceNumber above zero replaces UpdateLicenceNumber,
    /// while 0 or a negative value keeps whatever the item already holds. UpdateDateTimeUtc is set
    /// to the current UTC time in every case.
    /// </summary>
    public static void AddNew(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      int licenceNumber) {
      if (licenceNumber > 0)
        item.UpdateLicenceNumber = licenceNumber;
      item.UpdateDateTimeUtc = DateTime.UtcNow;
      // The stamp is written first, so it is part of the RecordData handed to Insert. fieldIndexes
      // limits which columns the orm is given.
      orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Same stamping as AddNew, applied synchronously before the insert is awaited.
    /// </summary>
    public static async Task AddNewAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      int licenceNumber) {
      if (licenceNumber > 0)
        item.UpdateLicenceNumber = licenceNumber;
      item.UpdateDateTimeUtc = DateTime.UtcNow;
      await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// These overloads pass no original item, so the full overload skips the stamp and writes the
    /// record exactly as the caller left it.
    /// </summary>
    public static bool Update(this Country item, IOrm orm) {
      return Update(item, orm, null, null, 0);
    }

    public static Task<bool> UpdateAsync(this Country item, IOrm orm) {
      return UpdateAsync(item, orm, null, null, 0);
    }

    public static bool Update(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return Update(item, orm, fieldIndexes, null, 0);
    }

    public static Task<bool> UpdateAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return UpdateAsync(item, orm, fieldIndexes, null, 0);
    }

    public static bool Update(this Country item, IOrm orm, Country originalItem, int licenceNumber) {
      return Update(item, orm, null, originalItem, licenceNumber);
    }

    public static Task<bool> UpdateAsync(this Country item, IOrm orm, Country originalItem, int licenceNumber) {
      return UpdateAsync(item, orm, null, originalItem, licenceNumber);
    }

    /// <summary>
    /// Writes the item back, stamping it only when a change is detected. originalItem must be
    /// non-null, and the RecordDataComparer, limited to the same fieldIndexes, must report the two
    /// records as different. Example: with originalItem equal to item in every compared field,
    /// Compare returns 0, neither stamp field is touched, and the update still goes ahead.
    /// </summary>
    public static bool Update(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      Country originalItem, int licenceNumber) {
      // Comparing before stamping keeps the check about the caller's own edits; a stamp written
      // first could itself count as a difference.
      if (originalItem != null &&
          new RecordDataComparer(CountryMetadata.Invariant,
              Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))
            .Compare(item.RecordData, originalItem.RecordData) != 0) {
        // As in AddNew, a licence number of 0 or less leaves UpdateLicenceNumber as it is.
        if (licenceNumber > 0)
          item.UpdateLicenceNumber = licenceNumber;
        item.UpdateDateTimeUtc = DateTime.UtcNow;
      }
      // The orm.Update result is returned whether or not a stamp was applied.
      return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Mirrors Update. The change check and stamp run synchronously, and the orm's task is returned
    /// without awaiting.
    /// </summary>
    public static Task<bool> UpdateAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      Country originalItem, int licenceNumber) {
      if (originalItem != null &&
          new RecordDataComparer(CountryMetadata.Invariant,
              Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt))
            .Compare(item.RecordData, originalItem.RecordData) != 0) {
        if (licenceNumber > 0)
          item.UpdateLicenceNumber = licenceNumber;
        item.UpdateDateTimeUtc = DateTime.UtcNow;
      }
      return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// The InsertOrUpdate overloads default to licence number 0 and a null field list.
    /// </summary>
    public static bool InsertOrUpdate(this Country item, IOrm orm) {
      return InsertOrUpdate(item, orm, null, 0);
    }

    public static Task<bool> InsertOrUpdateAsync(this Country item, IOrm orm) {
      return InsertOrUpdateAsync(item, orm, null, 0);
    }

    public static bool InsertOrUpdate(this Country item, IOrm orm, int licenceNumber) {
      return InsertOrUpdate(item, orm, null, licenceNumber);
    }

    public static Task<bool> InsertOrUpdateAsync(this Country item, IOrm orm, int licenceNumber) {
      return InsertOrUpdateAsync(item, orm, null, licenceNumber);
    }

    public static bool InsertOrUpdate(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return InsertOrUpdate(item, orm, fieldIndexes, 0);
    }

    public static Task<bool> InsertOrUpdateAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return InsertOrUpdateAsync(item, orm, fieldIndexes, 0);
    }

    /// <summary>
    /// Unlike Update, this always stamps UpdateDateTimeUtc with no comparison, since no original
    /// item is taken. A positive licenceNumber also replaces UpdateLicenceNumber.
    /// </summary>
    public static bool InsertOrUpdate(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      int licenceNumber) {
      if (licenceNumber > 0)
        item.UpdateLicenceNumber = licenceNumber;
      item.UpdateDateTimeUtc = DateTime.UtcNow;
      return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this Country item, IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes,
      int licenceNumber) {
      if (licenceNumber > 0)
        item.UpdateLicenceNumber = licenceNumber;
      item.UpdateDateTimeUtc = DateTime.UtcNow;
      return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Deletion is given only the item's RecordData and mustSucceed; no field list applies.
    /// </summary>
    public static bool Delete(this Country item, IOrm orm, bool mustSucceed) {
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this Country item, IOrm orm, bool mustSucceed) {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by key alone. A fresh Country gets countryId through SetKey, while its other fields
    /// keep whatever new Country() gives them, and it is then passed to Delete.
    /// </summary>
    public static bool Delete(IOrm orm, int countryId, bool mustSucceed) {
      Country item = new Country();
      item.SetKey(countryId);
      return Delete(item, orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int countryId, bool mustSucceed) {
      Country item = new Country();
      item.SetKey(countryId);
      return DeleteAsync(item, orm, mustSucceed);
    }

    /// <summary>
    /// The key is the single CountryId field, so Find and the keyed Delete both go through SetKey
    /// and GetKey.
    /// </summary>
    public static void SetKey(this Country item, int countryId) {
      item.CountryId = countryId;
    }

    public static void GetKey(this Country item, out int countryId) {
      countryId = item.CountryId;
    }

    /// <summary>
    /// Only this overload has optional parameters. It fixes distinct to false and passes
    /// topLimitCount on as given, which is -1 when omitted.
    /// </summary>
    public static Country[] FindAll(IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes = null, string sqlCondition = null,
      IEnumerable<CountryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static Task<Country[]> FindAllAsync(IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<CountryFieldIndex> orderByFieldIndexes, int topLimitCount) {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Asks the orm for rows of CountryMetadata.Invariant with an optional column list, condition
    /// text, ordering columns, row limit and distinct flag. Each RecordData returned is then
    /// wrapped in a Country through Country.Create. The sqlCondition string is handed to the orm
    /// unchanged.
    /// </summary>
    public static Country[] FindAll(IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<CountryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      return Utilities.ConvertAll(
        orm.ReadAll(CountryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
          sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
        Country.Create);
    }

    /// <summary>
    /// The read is awaited first, and the conversion to Country runs on its result.
    /// </summary>
    public static async Task<Country[]> FindAllAsync(IOrm orm, IEnumerable<CountryFieldIndex> fieldIndexes, string sqlCondition,
      IEnumerable<CountryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
      return Utilities.ConvertAll(
        await orm.ReadAllAsync(CountryMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
          sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
        Country.Create);
    }

    /// <summary>
    /// The InsertAll overloads default the field list to null.
    /// </summary>
    public static int InsertAll(IOrm orm, IList<Country> items) {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Country> items) {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Pulls each item's RecordData out with GetRecordData and gives the whole list to the orm in
    /// one call. The returned count comes from orm.InsertAll.
    /// </summary>
    public static int InsertAll(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<Country> items) {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Country> items) {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Country> items) {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Country> items) {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes,
        CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Country> items, IEnumerable<CountryFieldIndex> fieldIndexes) {
      return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes,
        CastFieldIndexToInt));
    }

    /// <summary>
    /// DeleteAll takes no field list; items are unwrapped the same way as in InsertAll.
    /// </summary>
    public static int DeleteAll(IOrm orm, IList<Country> items) {
      return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
    }

    public static Task<int> DeleteAllAsync(IOrm orm, IList<Country> items) {
      return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
    }

    /// <summary>
    /// Method-group helper for NullableConvertAll that turns a CountryFieldIndex into its
    /// underlying int value.
    /// </summary>
    private static int CastFieldIndexToInt(CountryFieldIndex index) {
      return (int)index;
    }

    /// <summary>
    /// Method-group helper that unwraps a Country to the RecordData the orm reads and writes.
    /// </summary>
    private static RecordData GetRecordData(Country item) {
      return item.RecordData;
    }
  }
}
