/*
 * Describes the tblStoredFile table and lets StoredFile items be read, inserted, updated and
 * deleted through an IOrm, one at a time or in lists. StoredFileFieldIndex numbers each column.
 * StoredFileMetadata builds the matching field array, primary key, one index and three foreign
 * keys into a single RecordInvariantMetadata held in static fields. StoredFileOrm's extension
 * methods hand an item's RecordData to the IOrm and cast any enum field lists to ints, so the enum
 * order must match the field array order. Each operation has a synchronous and an async form, and
 * the shorter overloads pass null for the field list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  #region Enumerations

  #region enuStoredFileFieldIndex

  /// <summary>
  /// The unique field IDs for the StoredFile entity.
  /// </summary>
  public enum StoredFileFieldIndex
  {
    /// <summary>
    /// fldFile - int.
    /// </summary>
    fldFile,

    /// <summary>
    /// fldFilename - string.
    /// </summary>
    fldFilename,

    /// <summary>
    /// fldDescription - string.
    /// </summary>
    fldDescription,

    /// <summary>
    /// fldFileSize - double.
    /// </summary>
    fldFileSize,

    /// <summary>
    /// fldIsSensitive - bool.
    /// </summary>
    fldIsSensitive,

    /// <summary>
    /// fldObfuscatedFilename - string.
    /// </summary>
    fldObfuscatedFilename,

    /// <summary>
    /// fldCreator - int.
    /// </summary>
    fldCreator,

    /// <summary>
    /// fldModifiedBy - int.
    /// </summary>
    fldModifiedBy,

    /// <summary>
    /// fldDateModifiedUTC - DateTime.
    /// </summary>
    fldDateModifiedUTC,

    /// <summary>
    /// fldResourceDate - DateTime.
    /// </summary>
    fldResourceDate,

    /// <summary>
    /// fldIsTactical - bool.
    /// </summary>
    fldIsTactical,

    /// <summary>
    /// fldDateUploadStartedUTC - DateTime.
    /// </summary>
    fldDateUploadStartedUTC,

    /// <summary>
    /// fldDateUploadFailedUTC - DateTime.
    /// </summary>
    fldDateUploadFailedUTC,

    /// <summary>
    /// fldDateUploadedUTC - DateTime.
    /// </summary>
    fldDateUploadedUTC,

    /// <summary>
    /// fldDateEncodingStartedUTC - DateTime.
    /// </summary>
    fldDateEncodingStartedUTC,

    /// <summary>
    /// fldDateEncodingFailedUTC - DateTime.
    /// </summary>
    fldDateEncodingFailedUTC,

    /// <summary>
    /// fldDateEncodedUTC - DateTime.
    /// </summary>
    fldDateEncodedUTC,

    /// <summary>
    /// fldFolder - int.
    /// </summary>
    fldFolder,

    /// <summary>
    /// fldDurationMilliseconds - int.
    /// </summary>
    fldDurationMilliseconds,

    /// <summary>
    /// fldAllowDownload - bool.
    /// </summary>
    fldAllowDownload,

    /// <summary>
    /// fldEncodedFormats - int.
    /// </summary>
    fldEncodedFormats,

    /// <summary>
    /// fldServer - int.
    /// </summary>
    fldServer,

    /// <summary>
    /// fldServerPreEncoding - int.
    /// </summary>
    fldServerPreEncoding,

    /// <summary>
    /// fldServerEncoded - int.
    /// </summary>
    fldServerEncoded,

    /// <summary>
    /// fldEncodeErrorMessage - string.
    /// </summary>
    fldEncodeErrorMessage,

    /// <summary>
    /// fldEncryptionVersion - int.
    /// </summary>
    fldEncryptionVersion,

    /// <summary>
    /// fldEncryptionKey - string.
    /// </summary>
    fldEncryptionKey,

    /// <summary>
    /// fldEncryptionIV - string.
    /// </summary>
    fldEncryptionIV,

    /// <summary>
    /// fldEncodeFlags - int.
    /// </summary>
    fldEncodeFlags,

    /// <summary>
    /// fldEncodeThumbnailPayload - string.
    /// </summary>
    fldEncodeThumbnailPayload,

    /// <summary>
    /// fldThumbnailId - int.
    /// </summary>
    fldThumbnailId
  }

  #endregion

  #endregion


  #region Metadata

  #region clsStoredFileMetadata

  /// <summary>
  /// Static metadata for the table, built once when the class is first used; its Invariant object
  /// is what FindAll passes to ReadAll, and it ties each field position to the enum.
  /// </summary>
  public static class StoredFileMetadata
  {
    /// <summary>
    /// Table name passed as the first argument of the RecordInvariantMetadata built in
    /// GetInvariantMetadata.
    /// </summary>
    public const string TableName = "tblStoredFile";

    public static RecordInvariantMetadata Invariant => _invariantInstance;
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

    public static RecordMetadata Instance => _instance;
    /// <summary>
    /// Wraps the invariant metadata declared just above. This relies on that field being set first:
    /// C# runs static field initializers in the order they are written, so swapping these two
    /// declarations would hand null to this constructor.
    /// </summary>
    private static readonly RecordMetadata _instance = new(_invariantInstance);

    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      // Passes the parts in the order the constructor takes them, which puts foreign keys before
      // indexes, unlike the order of the helper methods below.
      return new RecordInvariantMetadata(TableName, GetFields(),
        GetPrimaryKey(),
        GetForeignKeys(),
        GetIndexes()
      );
    }

    /// <summary>
    /// Each entry sits at the position of the StoredFileFieldIndex member with the same name. For
    /// example, fldFolder is entry 17, the 18th enum member. Inserting or reordering
    /// an entry shifts every later index used by properties, indexes and foreign keys.
    /// </summary>
    private static FieldInvariantMetadata[] GetFields()
    {
      // String entries take a third number (140, 50, 0, 44, 24 or 40), while the others take only
      // a name and a default; fldAllowDownload is the only entry whose default is true.
      return new FieldInvariantMetadata[]
      {
        new("fldFile", FP.UnknownId),
        new("fldFilename", "", 140),
        new("fldDescription", "", 140),
        new("fldFileSize", 0.0),
        new("fldIsSensitive", false),
        new("fldObfuscatedFilename", "", 50),
        new("fldCreator", FP.UnknownId),
        new("fldModifiedBy", FP.UnknownId),
        new("fldDateModifiedUTC", FP.UnknownDate),
        new("fldResourceDate", FP.UnknownDate),
        new("fldIsTactical", false),
        new("fldDateUploadStartedUTC", FP.UnknownDate),
        new("fldDateUploadFailedUTC", FP.UnknownDate),
        new("fldDateUploadedUTC", FP.UnknownDate),
        new("fldDateEncodingStartedUTC", FP.UnknownDate),
        new("fldDateEncodingFailedUTC", FP.UnknownDate),
        new("fldDateEncodedUTC", FP.UnknownDate),
        new("fldFolder", FP.UnknownId),
        new("fldDurationMilliseconds", 0),
        new("fldAllowDownload", true),
        new("fldEncodedFormats", 0),
        new("fldServer", 0),
        new("fldServerPreEncoding", 0),
        new("fldServerEncoded", 0),
        new("fldEncodeErrorMessage", "", 0),
        new("fldEncryptionVersion", 0),
        new("fldEncryptionKey", "", 44),
        new("fldEncryptionIV", "", 24),
        new("fldEncodeFlags", 0),
        new("fldEncodeThumbnailPayload", "", 40),
        new("fldThumbnailId", 0)
      };
    }

    /// <summary>
    /// The argument is passed unchanged; SetKey and GetKey below reach the key only through the
    /// StoredFileId property.
    /// </summary>
    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(1);
    }

    private static RecordIndex[] GetIndexes()
    {
      return new RecordIndex[]
      {
        new RecordIndex(new[] {17, 4}, new[] {9})
      };
    }

    private static RecordForeignKey[] GetForeignKeys()
    {
      // One ignore-value list is shared by all three foreign keys. Each key names its own
      // referenced column and table.
      var ignoreValues = new[] { FP.UnknownId };
      // Positions 6 and 7 are fldCreator and fldModifiedBy, both referring to fldPerson in
      // tblPerson; 17 is fldFolder, referring to fldPersonFolder in tblPersonFolder.
      return new RecordForeignKey[]
      {
        new RecordForeignKey(
          new RecordForeignKeyField(6, "fldPerson", ignoreValues),
          "tblPerson"
        ),
        new RecordForeignKey(
          new RecordForeignKeyField(7, "fldPerson", ignoreValues),
          "tblPerson"
        ),
        new RecordForeignKey(
          new RecordForeignKeyField(17, "fldPersonFolder", ignoreValues),
          "tblPersonFolder"
        )
      };
    }
  }

  #endregion

  #endregion


  #region ORM

  #region clsStoredFileOrm

  public static class StoredFileOrm
  {
    #region Find, Select, etc.

    /// <summary>
    /// Convenience form in which mustBeFound defaults to false and the full overload gets null for
    /// fieldIndexes.
    /// </summary>
    public static bool Find(this StoredFile item, IOrm orm, int storedFileId, bool mustBeFound = false)
    {
      return item.Find(orm, storedFileId, mustBeFound, null);
    }

    /// <summary>
    /// Same as Find above but with no default for mustBeFound, so callers must pass it.
    /// </summary>
    public static Task<bool> FindAsync(this StoredFile item, IOrm orm, int storedFileId, bool mustBeFound)
    {
      return item.FindAsync(orm, storedFileId, mustBeFound, null);
    }

    /// <summary>
    /// Loads the record keyed storedFileId into this item. The current key is saved first, so a
    /// false result from Select leaves the item keyed as before; for example, an item keyed 12 that
    /// is asked for 40, which is not found, goes back to 12.
    /// </summary>
    public static bool Find(this StoredFile item, IOrm orm, int storedFileId, bool mustBeFound, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      item.GetKey(out var oldStoredFileId);
      item.SetKey(storedFileId);
      if(item.Select(orm, mustBeFound, fieldIndexes))
      {
        return true;
      }
      else
      {
        // Only the key is put back here; this method saves and restores no other field.
        item.SetKey(oldStoredFileId);
        return false;
      }
    }

    /// <summary>
    /// Same steps as Find, with the key restored only after the awaited select has returned false.
    /// </summary>
    public static async Task<bool> FindAsync(this StoredFile item, IOrm orm, int storedFileId, bool mustBeFound, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      item.GetKey(out var oldStoredFileId);
      item.SetKey(storedFileId);
      if(await item.SelectAsync(orm, mustBeFound, fieldIndexes))
      {
        return true;
      }
      else
      {
        item.SetKey(oldStoredFileId);
        return false;
      }
    }

    public static bool Select(this StoredFile item, IOrm orm, bool mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }

    public static Task<bool> SelectAsync(this StoredFile item, IOrm orm, bool mustBeFound)
    {
      return item.SelectAsync(orm, mustBeFound, null);
    }

    public static bool Select(this StoredFile item, IOrm orm, bool mustBeFound, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // The item's own RecordData and the literal "StoredFile" go to IOrm.Select. The enum list is
      // mapped to ints with CastFieldIndexToInt, and the shorter overloads hand null to that
      // mapping.
      return orm.Select(item.RecordData, mustBeFound, "StoredFile", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> SelectAsync(this StoredFile item, IOrm orm, bool mustBeFound, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // Async mirror of Select; the task from IOrm.SelectAsync is returned without being awaited
      // here.
      return orm.SelectAsync(item.RecordData, mustBeFound, "StoredFile", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static void AddNew(this StoredFile item, IOrm orm)
    {
      item.AddNew(orm, null);
    }

    public static Task AddNewAsync(this StoredFile item, IOrm orm)
    {
      return item.AddNewAsync(orm, null);
    }

    public static void AddNew(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // Inserts from the item's RecordData; the field list, if one is given, reaches Insert as int
      // positions.
      orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static async Task AddNewAsync(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static bool Update(this StoredFile item, IOrm orm)
    {
      return item.Update(orm, null);
    }

    public static Task<bool> UpdateAsync(this StoredFile item, IOrm orm)
    {
      return item.UpdateAsync(orm, null);
    }

    public static bool Update(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // The bool from IOrm.Update is returned as is; this layer adds no check of its own.
      return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> UpdateAsync(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static bool InsertOrUpdate(this StoredFile item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, null);
    }

    public static Task<bool> InsertOrUpdateAsync(this StoredFile item, IOrm orm)
    {
      return item.InsertOrUpdateAsync(orm, null);
    }

    public static bool InsertOrUpdate(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<bool> InsertOrUpdateAsync(this StoredFile item, IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static bool Delete(this StoredFile item, IOrm orm, bool mustSucceed)
    {
      // Deletes using the item's RecordData, with mustSucceed passed straight to IOrm.Delete and
      // no field list involved.
      return orm.Delete(item.RecordData, mustSucceed);
    }

    public static Task<bool> DeleteAsync(this StoredFile item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Builds a blank StoredFile, sets only its key and deletes through the instance overload, so
    /// callers need no loaded item. Every field but the key keeps what the parameterless
    /// constructor gives it.
    /// </summary>
    public static bool Delete(IOrm orm, int storedFileId, bool mustSucceed)
    {
      var item = new StoredFile();
      item.SetKey(storedFileId);
      return item.Delete(orm, mustSucceed);
    }

    public static Task<bool> DeleteAsync(IOrm orm, int storedFileId, bool mustSucceed)
    {
      var item = new StoredFile();
      item.SetKey(storedFileId);
      return item.DeleteAsync(orm, mustSucceed);
    }

    #endregion


    #region Get/Set Key(s)

    /// <summary>
    /// The key is the StoredFileId property alone; Find uses this pair to swap a key in and, on
    /// failure, back out.
    /// </summary>
    public static void SetKey(this StoredFile item, int storedFileId)
    {
      item.StoredFileId = storedFileId;
    }

    public static void GetKey(this StoredFile item, out int storedFileId)
    {
      storedFileId = item.StoredFileId;
    }

    #endregion


    #region FindAll, InsertAll, etc.

    /// <summary>
    /// Fixes distinct to false. With every argument left at its default, fieldIndexes, sqlCondition
    /// and orderByFieldIndexes are null and topLimitCount is -1, and all of them are handed
    /// unchanged to ReadAll.
    /// </summary>
    public static StoredFile[] FindAll(IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<StoredFileFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Unlike the synchronous form, this overload has no default values, so every argument must be
    /// given.
    /// </summary>
    public static Task<StoredFile[]> FindAllAsync(IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StoredFileFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    public static StoredFile[] FindAll(IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StoredFileFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      // Reads through the static invariant metadata rather than an item. sqlCondition is passed to
      // ReadAll as given, and both enum lists become int positions.
      var recordDataList = orm.ReadAll(
        StoredFileMetadata.Invariant,
        fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
        sqlCondition,
        orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
        topLimitCount,
        distinct
      );
      // Wraps each returned RecordData in a new item through StoredFile.Create.
      return recordDataList.ConvertAll(StoredFile.Create);
    }

    public static async Task<StoredFile[]> FindAllAsync(IOrm orm, IEnumerable<StoredFileFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<StoredFileFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      var recordDataList = await orm.ReadAllAsync(
        StoredFileMetadata.Invariant,
        fieldIndexes.NullableConvertAll(CastFieldIndexToInt),
        sqlCondition,
        orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),
        topLimitCount,
        distinct
      );
      return recordDataList.ConvertAll(StoredFile.Create);
    }

    public static int InsertAll(IOrm orm, IList<StoredFile> items)
    {
      return InsertAll(orm, items, null);
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<StoredFile> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    public static int InsertAll(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // Maps each item to the RecordData its property returns. The count returned is whatever
      // IOrm.InsertAll reports.
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.InsertAll(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> InsertAllAsync(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.InsertAllAsync(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, IList<StoredFile> items)
    {
      return UpdateAll(orm, items, null);
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<StoredFile> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      // Same mapping as InsertAll; the field list, when given, is converted to ints before
      // IOrm.UpdateAll sees it.
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.UpdateAll(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> UpdateAllAsync(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.UpdateAllAsync(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<StoredFile> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<StoredFile> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.InsertOrUpdateAll(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<StoredFile> items, IEnumerable<StoredFileFieldIndex> fieldIndexes)
    {
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.InsertOrUpdateAllAsync(recordDataList, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int DeleteAll(IOrm orm, IList<StoredFile> items)
    {
      // Bulk delete takes no field list, only the items' RecordData.
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.DeleteAll(recordDataList);
    }

    public static Task<int> DeleteAllAsync(IOrm orm, IList<StoredFile> items)
    {
      var recordDataList = items.ConvertAll(GetRecordData);
      return orm.DeleteAllAsync(recordDataList);
    }

    #endregion


    #region Other

    /// <summary>
    /// This works because each enum member's value equals its position in GetFields. For example,
    /// fldFolder casts to 17 and fldIsSensitive to 4, matching the numbers used in the index and
    /// foreign keys.
    /// </summary>
    private static int CastFieldIndexToInt(StoredFileFieldIndex index)
    {
      return (int)index;
    }

    /// <summary>
    /// Method-group helper for ConvertAll in the list operations; it returns the item's RecordData
    /// property.
    /// </summary>
    private static RecordData GetRecordData(StoredFile item)
    {
      return item.RecordData;
    }

    #endregion
  }

  #endregion

  #endregion
}
