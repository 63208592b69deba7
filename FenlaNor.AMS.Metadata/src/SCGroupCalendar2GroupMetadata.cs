/*
 * Describes the two-column table tblSCGroupCalendar2Group to the DalneTor layer: its field names,
 * primary key and two foreign keys linking each row to tblSCGroupCalendar and tblGroup. The helper
 * methods build one invariant description the first time the class is used, and Instance wraps
 * that same description. Field positions 0 and 1 here are the slots that SCGroupCalendar2Group
 * reads and writes through GetInt32 and SetInt32.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Contains meta data for the database table "tblSCGroupCalendar2Group".
  /// </summary>
  public static class SCGroupCalendar2GroupMetadata
  {
    #region Constants
    /// <summary>
    /// The name of the recordset.
    /// </summary>
    public const string TableName = "tblSCGroupCalendar2Group";
    #endregion // Constants

    #region Fields
    /// <summary>
    /// Static field initializers run in declaration order, so this line must stay above _instance;
    /// if it moved below, _instance would be built from null.
    /// </summary>
    private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
    private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    #endregion // Fields

    #region Properties
    /// <summary>
    /// Gets invariant meta data.
    /// </summary>
    public static DalneTor.Metadata.RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
    /// <summary>
    /// Gets a meta data instance that possibly has been customized.
    /// </summary>
    public static DalneTor.Metadata.RecordMetadata Instance { get { return _instance; } }
    #endregion // Properties

    #region Helper methods
    private static RecordInvariantMetadata GetInvariantMetadata()
    {
      // GetForeignKeys refers to fields by their position in the array returned from GetFields, so
      // both must keep the same field order.
      return new DalneTor.Metadata.RecordInvariantMetadata(
        TableName,
        GetFields(),
        GetPrimaryKey(),
        GetForeignKeys(),
        GetIndexes());
    }
    private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
    {
      return new DalneTor.Metadata.FieldInvariantMetadata[]
                     {
          new FieldInvariantMetadata(@"fldGroupCalendar", FP.UnknownId),
          new FieldInvariantMetadata(@"fldGroup", FP.UnknownId),
      };
    }
    private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
    {
      return new RecordPrimaryKey(2);
    }
    private static DalneTor.Metadata.RecordIndex[] GetIndexes()
    {
      // No index metadata is supplied for this table.
      return null;
    }
    private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
    {
      // Foreign Key: fldGroupCalendar(0) -> tblSCGroupCalendar
      var foreignKey_1 = new RecordForeignKey(
        new RecordForeignKeyField(0, @"fldGroupCalendar"),
        @"tblSCGroupCalendar");
      // Foreign Key: fldGroup(1) -> tblGroup
      var foreignKey_2 = new RecordForeignKey(
        new RecordForeignKeyField(1, @"fldGroup", new int[] { FP.UnknownId }),
        @"tblGroup");
      // Each RecordForeignKeyField position (0 and 1) must match that field's index in GetFields;
      // reordering fields there requires updating these positions.
      return new RecordForeignKey[] { foreignKey_1, foreignKey_2 };
    }
    #endregion
  }
}
