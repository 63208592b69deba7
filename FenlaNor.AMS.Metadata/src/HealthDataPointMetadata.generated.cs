/*
 * Static schema for the tblHealthDataPoint table: field names with defaults, the primary key, two
 * foreign keys and three indexes are gathered into one RecordInvariantMetadata, which a
 * RecordMetadata then wraps. Both are built once by static initializers and exposed through
 * Invariant and Instance.
 */
using DalneTor.Metadata;
using DalneTor.Core;


namespace FenlaNor.AMS.Metadata
{
public static class HealthDataPointMetadata
{
  #region "Field Metadata"

  public const string TableName = "tblHealthDataPoint";

  public static RecordInvariantMetadata Invariant
  {
    get
    {
      return _invariantInstance;
    }
  }

  public static RecordMetadata Instance
  {
    get
    {
      return _instance;
    }
  }

  static RecordInvariantMetadata GetInvariantMetadata()
  {
    return new RecordInvariantMetadata(
      TableName,
      GetFields(),
      GetPrimaryKey(),
      GetForeignKeys(),
      GetIndexes());
  }

  /// <summary>
  /// Each entry names a field and its default, and the string fields carry one more number;
  /// fldPersonId and fldAssessmentId default to FP.UnknownId, the same value the foreign keys list
  /// as ignored.
  /// </summary>
  static FieldInvariantMetadata[] GetFields()
  {
    return new FieldInvariantMetadata[]
    {
      new FieldInvariantMetadata("fldHealthDataPointId", 0),
      new FieldInvariantMetadata("fldStartDate", FP.UnknownDate),
      new FieldInvariantMetadata("fldEndDate", FP.UnknownDate),
      new FieldInvariantMetadata("fldSource", "", 50),
      new FieldInvariantMetadata("fldDataType", 0),
      new FieldInvariantMetadata("fldPersonId", FP.UnknownId),
      new FieldInvariantMetadata("fldDateCreatedAMSUtc", FP.UnknownDate),
      new FieldInvariantMetadata("fldAssessmentId", FP.UnknownId),
      new FieldInvariantMetadata("fldSourceRevision", "", 50),
      new FieldInvariantMetadata("fldUuid", "", 36),
      new FieldInvariantMetadata("fldDeviceName", "", 50),
    };
  }

  static RecordPrimaryKey GetPrimaryKey()
  {
    // RecordPrimaryKey takes a field count: fldStartDate is 1, so the key is HealthDataPointId alone.
    return new RecordPrimaryKey((int)HealthDataPointFieldIndex.fldStartDate);
  }

  /// <summary>
  /// The second index extends the first one's PersonId and DataType columns with StartDate; the
  /// third covers AssessmentId alone.
  /// </summary>
  static RecordIndex[] GetIndexes()
  {
    return new RecordIndex[]
    {
      new RecordIndex(new int[] {
        (int)HealthDataPointFieldIndex.fldPersonId, 
        (int)HealthDataPointFieldIndex.fldDataType }),

      new RecordIndex(new int[] {
        (int)HealthDataPointFieldIndex.fldPersonId, 
        (int)HealthDataPointFieldIndex.fldDataType, 
        (int)HealthDataPointFieldIndex.fldStartDate }),

      new RecordIndex(new int[] {
        (int)HealthDataPointFieldIndex.fldAssessmentId }),
    };
  }

  /// <summary>
  /// PersonId maps to fldPerson in tblPerson, and AssessmentId maps to fldTest in tblTest.
  /// </summary>
  static RecordForeignKey[] GetForeignKeys()
  {
    // Both foreign keys share this array of ignore values.
    int[] ignoreValues = new int[] { FP.UnknownId };
    return new RecordForeignKey[]
    {
      new RecordForeignKey(
        new RecordForeignKeyField(
          (int)HealthDataPointFieldIndex.fldPersonId,
          "fldPerson",
          ignoreValues),

        "tblPerson"),

      new RecordForeignKey(
        new RecordForeignKeyField(
          (int)HealthDataPointFieldIndex.fldAssessmentId,
          "fldTest",
          ignoreValues),

        "tblTest"),
    };
  }

  static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
  /// <summary>
  /// Must stay after _invariantInstance: static initializers run in text order, so moving this line
  /// above it would hand RecordMetadata a null invariant.
  /// </summary>
  static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
  #endregion

}
}
