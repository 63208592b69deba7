/*
 * Wraps one row of table tblSystem in SystemParams and describes that table in
 * SystemParamsMetadata. SystemParams keeps all its values in a RecordData that is either built
 * from SystemParamsMetadata.Invariant or checked against it. Named properties read the first three
 * fields by position. Three fixed arrays map slot numbers 0 to 4 onto the numbered Int32, text and
 * memo fields. SystemParamsMetadata builds the field list, key and export rules once, in static
 * initializers.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
  public sealed class SystemParams
  {
    private readonly RecordData _data;

    public SystemParams()
    {
      _data = new RecordData(SystemParamsMetadata.Invariant);
    }

    /// <summary>
    /// Checks data against this table's metadata through Utilities.ValidateRecordData, then keeps
    /// that same RecordData reference. Changes made through this object therefore show up in the
    /// caller's RecordData.
    /// </summary>
    public SystemParams(RecordData data)
    {
      Utilities.ValidateRecordData(data, SystemParamsMetadata.Invariant);
      _data = data;
    }

    public static SystemParams Create(RecordData data)
    {
      return new SystemParams(data);
    }

    public RecordData RecordData
    {
      get { return _data; }
    }

    /// <summary>
    /// Wraps the result of _data.Clone() through Create, so the clone passes the same validation as
    /// any passed-in record.
    /// </summary>
    public SystemParams Clone()
    {
      return SystemParams.Create(_data.Clone());
    }

    public SystemParamsKey Key
    {
      // An enum cast accepts any Int32, so a value in field 0 that matches no SystemParamsKey
      // member passes through unchanged.
      get { return (SystemParamsKey)_data.GetInt32(0); }
      set { _data.SetInt32(0, (Int32)value); }
    }

    public String CurrentVersion
    {
      get { return _data.GetString(1); }
      set { _data.SetString(1, value); }
    }

    public DateTime CurrentVersionDate
    {
      get { return _data.GetDateTime(2); }
      set { _data.SetDateTime(2, value); }
    }

    public static SystemParamsFieldIndex[] GetInt32FieldIndexes()
    {
      return Utilities.CloneFieldIndexArray(_int32FieldIndexes);
    }

    /// <summary>
    /// index is a slot number from 0 to 4 into _int32FieldIndexes, not a field position. For
    /// example, SetInt32ByIndex(2, v) writes fldLong2 at the position given by that enum member's
    /// value. An index outside 0 to 4 throws IndexOutOfRangeException from the array access.
    /// </summary>
    public void SetInt32ByIndex(Int32 index, Int32 value)
    {
      _data.SetInt32((Int32)_int32FieldIndexes[index], value);
    }

    public Int32 GetInt32ByIndex(Int32 index)
    {
      return _data.GetInt32((Int32)_int32FieldIndexes[index]);
    }

    public static SystemParamsFieldIndex[] GetTextFieldIndexes()
    {
      return Utilities.CloneFieldIndexArray(_textFieldIndexes);
    }

    /// <summary>
    /// Uses the same slot mapping as the Int32 accessors, over fldText0 to fldText4.
    /// </summary>
    public void SetTextByIndex(Int32 index, String value)
    {
      _data.SetString((Int32)_textFieldIndexes[index], value);
    }

    public String GetTextByIndex(Int32 index)
    {
      return _data.GetString((Int32)_textFieldIndexes[index]);
    }

    public static SystemParamsFieldIndex[] GetLongTextFieldIndexes()
    {
      return Utilities.CloneFieldIndexArray(_longTextFieldIndexes);
    }

    public void SetLongTextByIndex(Int32 index, String value)
    {
      _data.SetString((Int32)_longTextFieldIndexes[index], value);
    }

    public String GetLongTextByIndex(Int32 index)
    {
      return _data.GetString((Int32)_longTextFieldIndexes[index]);
    }

    /// <summary>
    /// The slot order in these arrays defines what each ByIndex accessor means; reordering them
    /// changes which field a given slot number reads or writes.
    /// </summary>
    private static readonly SystemParamsFieldIndex[] _int32FieldIndexes = new SystemParamsFieldIndex[] { SystemParamsFieldIndex.fldLong0, SystemParamsFieldIndex.fldLong1, SystemParamsFieldIndex.fldLong2, SystemParamsFieldIndex.fldLong3, SystemParamsFieldIndex.fldLong4 };
    private static readonly SystemParamsFieldIndex[] _textFieldIndexes = new SystemParamsFieldIndex[] { SystemParamsFieldIndex.fldText0, SystemParamsFieldIndex.fldText1, SystemParamsFieldIndex.fldText2, SystemParamsFieldIndex.fldText3, SystemParamsFieldIndex.fldText4 };
    private static readonly SystemParamsFieldIndex[] _longTextFieldIndexes = new SystemParamsFieldIndex[] { SystemParamsFieldIndex.fldMemo0, SystemParamsFieldIndex.fldMemo1, SystemParamsFieldIndex.fldMemo2, SystemParamsFieldIndex.fldMemo3, SystemParamsFieldIndex.fldMemo4 };
  }

  public static class SystemParamsMetadata
  {
    public const String TableName = "tblSystem";

    public static RecordInvariantMetadata Invariant
    {
      get { return _invariantInstance; }
    }

    public static RecordMetadata Instance
    {
      get { return _instance; }
    }

    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      // Gathers the field list, primary key, foreign keys and indexes into one
      // RecordInvariantMetadata. This table passes null for both foreign keys and indexes.
      return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
    }

    private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
    {
      // The first three entries are named for the fields SystemParams reads at positions 0, 1 and
      // 2. They are followed by five fldLong, five fldText and five fldMemo entries.
      return new FieldInvariantMetadata[]
      { 
        new FieldInvariantMetadata("fldKey", 28), new FieldInvariantMetadata("fldCurrentVersion", " ", 12), new FieldInvariantMetadata("fldCurrentVersionDate", FP.UnknownDate), 
        new FieldInvariantMetadata("fldLong0", 0), new FieldInvariantMetadata("fldLong1", 0), new FieldInvariantMetadata("fldLong2", 0), new FieldInvariantMetadata("fldLong3", 0), new FieldInvariantMetadata("fldLong4", 0), 
        new FieldInvariantMetadata("fldText0", " ", 255), new FieldInvariantMetadata("fldText1", " ", 255), new FieldInvariantMetadata("fldText2", " ", 255), new FieldInvariantMetadata("fldText3", " ", 255), new FieldInvariantMetadata("fldText4", " ", 255), 
        new FieldInvariantMetadata("fldMemo0", " ", 0), new FieldInvariantMetadata("fldMemo1", " ", 0), new FieldInvariantMetadata("fldMemo2", " ", 0), new FieldInvariantMetadata("fldMemo3", " ", 0), new FieldInvariantMetadata("fldMemo4", " ", 0)
      };
    }

    private static RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(1);
    }

    private static RecordIndex[] GetIndexes()
    {
      return null;
    }

    private static RecordForeignKey[] GetForeignKeys()
    {
      return null;
    }

    /// <summary>
    /// Static initializers run in textual order, so _invariantInstance is built before _instance,
    /// which needs it. Moving this line below _instance would hand RecordMetadata a null.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, SystemParamsMetadata.Specific.Instance);

    /// <summary>
    /// Supplies table-specific export behaviour to RecordMetadata as one shared instance; the
    /// private constructor keeps other code from creating more.
    /// </summary>
    private sealed class Specific : IRecordMetadataGameAnalysis
    {
      public static Specific Instance
      {
        get { return _instance; }
      }

      private Specific()
      { }

      public Boolean ImportableAcrossCallTypes
      {
        get { return true; }
      }

      /// <summary>
      /// Returns null for ImportExport and an empty string for Standalone, two results a caller can
      /// tell apart. Any other export type throws NotSupportedException naming that type.
      /// </summary>
      public String MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context)
      {
        switch (exportType)
        {
          case RecordExportTypeGameAnalysis.ImportExport: return null;
          case RecordExportTypeGameAnalysis.Standalone: return "";
          default: throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
        }
      }

      private static readonly Specific _instance = new Specific();
    }
  }
}
