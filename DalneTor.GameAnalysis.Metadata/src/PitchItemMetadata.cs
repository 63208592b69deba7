/*
 * Builds the schema for tblPitchItems once, in static fields. The RecordInvariantMetadata combines
 * the table name, 23 field definitions, a primary key, one foreign key to tblPitch and no indexes.
 * A RecordMetadata then pairs it with the Specific game-analysis settings. PitchItem uses
 * Invariant to allocate and validate its records, so the field order here fixes the positions its
 * properties use.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public static partial class PitchItemMetadata
  {
    public const string TableName = "tblPitchItems";

    public static RecordInvariantMetadata Invariant
    {
      get { return _invariantInstance; }
    }

    public static RecordMetadata Instance
    {
      get { return _instance; }
    }

    /// <summary>
    /// Must stay above _instance: static initializers run in textual order within this file, and
    /// swapping them would give RecordMetadata a null invariant.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance =
      GetInvariantMetadata();

    private static readonly RecordMetadata _instance = new RecordMetadata(
      _invariantInstance, Specific.Instance);


    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      return new RecordInvariantMetadata(TableName,
        GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(),
        GetIndexes());
    }


    private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
    {
      // Array order is the record position order: PitchItem reads 11 as FillColor, 13 as ItemType,
      // 21 as Eccentricity and 22 as Text, matching these entries, and the type of each second
      // argument (int, double, bool or string) matches the accessor used at that position.
      return new FieldInvariantMetadata[23] 
      {
        new FieldInvariantMetadata("fldPitch", 0),
        new FieldInvariantMetadata("fldItemNo", 0),
        new FieldInvariantMetadata("fldDescription", "", 30),
        new FieldInvariantMetadata("fldXX1", 0.0),
        new FieldInvariantMetadata("fldYY1", 100.0),
        new FieldInvariantMetadata("fldXX2", 0.0),
        new FieldInvariantMetadata("fldYY2", 100.0),
        new FieldInvariantMetadata("fldXX3", 0.0),
        new FieldInvariantMetadata("fldYY3", 0.0),
        new FieldInvariantMetadata("fldXX4", 0.0),
        new FieldInvariantMetadata("fldYY4", 0.0),
        new FieldInvariantMetadata("fldFillColor", 0),
        new FieldInvariantMetadata("fldIsFilled", false),
        new FieldInvariantMetadata("fldItemType", 1),
        new FieldInvariantMetadata("fldForeColor", 0),
        new FieldInvariantMetadata("fldFontName", "", 20),
        new FieldInvariantMetadata("fldFontBold", false),
        new FieldInvariantMetadata("fldFontItalic", false),
        new FieldInvariantMetadata("fldFontSize", 10),
        new FieldInvariantMetadata("fldLineWeight", 1),
        new FieldInvariantMetadata("fldDashLength", 100.0),
        new FieldInvariantMetadata("fldEccentricity", 1.0),
        new FieldInvariantMetadata("fldText", "", 50)
      };
    }


    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(2);
    }


    private static RecordIndex[] GetIndexes()
    {
      // No secondary indexes are declared; null is handed to RecordInvariantMetadata.
      return null;
    }


    private static RecordForeignKey[] GetForeignKeys()
    {
      // The single foreign key ties field 0 (fldPitch) to tblPitch.
      return new RecordForeignKey[1] {
        new RecordForeignKey(new RecordForeignKeyField(0, "fldPitch"),
          "tblPitch") };
    }
  }
}
