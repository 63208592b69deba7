/*
 * Builds the table description for tblRegion once, in static fields. GetInvariantMetadata puts the
 * field list, primary key, foreign keys and indexes into a RecordInvariantMetadata, and a
 * RecordMetadata is then wrapped around that same instance. Fields are identified by their
 * zero-based position in the GetFields array. GetForeignKeys refers to fields by those positions,
 * so the two lists must change together.
 */
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
  public static class RegionMetadata
  {
    /// <summary>
    /// Names the table described here and is also the target of its own foreign key at position 1.
    /// </summary>
    public const string TableName = "tblRegion";

    /// <summary>
    /// Static initializers run in textual order, so this must stay above _instance. If it were
    /// moved below, _instance would be built from a null value.
    /// </summary>
    private static readonly DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    public static DalneTor.Metadata.RecordInvariantMetadata Invariant
    {
      get
      {
        return _invariantInstance;
      }
    }

    /// <summary>
    /// Wraps the same invariant object that Invariant returns, so both properties describe one
    /// table.
    /// </summary>
    private static readonly DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata(_invariantInstance);

    public static DalneTor.Metadata.RecordMetadata Instance
    {
      get
      {
        return _instance;
      }
    }

    private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
    {
      return new DalneTor.Metadata.RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
    }

    /// <summary>
    /// Order matters: position 0 is fldRegion, 1 fldParentRegion, 6 fldCodeType1, 7 fldCodeValue1,
    /// 21 fldCreatedBy and 23 fldUpdatedBy, and these numbers are hard-coded in GetForeignKeys.
    /// Inserting or moving an entry shifts every later position and breaks those links. Each field
    /// is built from a name and a value of the column's type: ints, a bool, dates from
    /// FP.UnknownDate, or empty strings, which also take a second number (50 for most, 40, 4 or 20
    /// for a few).
    /// </summary>
    private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
    {
      return new DalneTor.Metadata.FieldInvariantMetadata[] {
				new DalneTor.Metadata.FieldInvariantMetadata("fldRegion", 0),
        new DalneTor.Metadata.FieldInvariantMetadata("fldParentRegion", -1),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldSortOrder", 28),
        new DalneTor.Metadata.FieldInvariantMetadata("fldIsActive", false),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCssFileName", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeType1", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeValue1", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText1", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeType2", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeValue2", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText2", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeType3", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeValue3", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText3", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeType4", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeValue4", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText4", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeType5", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCodeValue5", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldText5", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldDateCreatedUtc", DalneTor.Core.FP.UnknownDate),
        new DalneTor.Metadata.FieldInvariantMetadata("fldUpdatedBy", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldDateUpdatedUtc", DalneTor.Core.FP.UnknownDate),
        new DalneTor.Metadata.FieldInvariantMetadata("fldDnsHint", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldGameAnalysisConnectionStringName", "", 40),
        new DalneTor.Metadata.FieldInvariantMetadata("fldGameAnalysisCallType", "", 4),
        new DalneTor.Metadata.FieldInvariantMetadata("fldGameAnalysisCodingLevel", 64),
        new DalneTor.Metadata.FieldInvariantMetadata("fldProductNumber", FP.UnknownId),
        new DalneTor.Metadata.FieldInvariantMetadata("fldGridXmlReportTemplate", "", 50),
        new DalneTor.Metadata.FieldInvariantMetadata("fldBackgroundColor", 0),
        new DalneTor.Metadata.FieldInvariantMetadata("fldForegroundColor", 0),
        new DalneTor.Metadata.FieldInvariantMetadata("fldShortName", "", 20)
      };
    }

    private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
    {
      return new DalneTor.Metadata.RecordPrimaryKey(1);
    }

    private static DalneTor.Metadata.RecordIndex[] GetIndexes()
    {
      // No index list is supplied to RecordInvariantMetadata.
      return null;
    }

    /// <summary>
    /// Each entry pairs a field position in this table with the referenced column name and table.
    /// The ignoreValues array is one instance shared by every entry that takes it, so
    /// changing its contents affects all of them.
    /// </summary>
    private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
    {
      // FP.UnknownId is the array's only value. Position 1 (fldParentRegion) uses it to link to
      // fldRegion in this same table. The code-type and code pairs at positions 6 and 7 through 18
      // and 19 also use it, as does position 23 (fldUpdatedBy), which points to tblPerson.
      int[] ignoreValues = new int[] { FP.UnknownId };
      // The tblCode entries add a condition that ties the code lookup to the neighbouring
      // code-type column, for example "fldCodeType=fldCodeType1" for position 7. The position 21
      // entry is the only one built without ignoreValues.
      return new DalneTor.Metadata.RecordForeignKey[] {
				new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(1, "fldRegion", ignoreValues), TableName),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(6, "fldCodeType", ignoreValues), "tblCodeType"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(7, "fldCode", ignoreValues), "tblCode", "", "fldCodeType=fldCodeType1", true),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(9, "fldCodeType", ignoreValues), "tblCodeType"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(10, "fldCode", ignoreValues), "tblCode", "", "fldCodeType=fldCodeType2", true),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(12, "fldCodeType", ignoreValues), "tblCodeType"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(13, "fldCode", ignoreValues), "tblCode", "", "fldCodeType=fldCodeType3", true),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(15, "fldCodeType", ignoreValues), "tblCodeType"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(16, "fldCode", ignoreValues), "tblCode", "", "fldCodeType=fldCodeType4", true),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(18, "fldCodeType", ignoreValues), "tblCodeType"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(19, "fldCode", ignoreValues), "tblCode", "", "fldCodeType=fldCodeType5", true),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(21, "fldPerson"), "tblPerson"),
        new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(23, "fldPerson", ignoreValues), "tblPerson")
      };
    }
  }
}
