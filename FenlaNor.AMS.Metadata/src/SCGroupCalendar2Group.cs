using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Represents a row of the database table "tblSCGroupCalendar2Group" and offers properties to inspect its meta data.
  /// </summary>
  public sealed class SCGroupCalendar2Group
  {
    #region Fields
    /// <summary>
    /// Both properties read and write through this single record.
    /// </summary>
    private readonly RecordData _data;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar2Group"/> class.
    /// </summary>
    public SCGroupCalendar2Group()
    {
      // The column layout comes from SCGroupCalendar2GroupMetadata.
      _data = new RecordData(SCGroupCalendar2GroupMetadata.Invariant);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar2Group"/> class.
    /// </summary>
    /// <param name="data">The associated data for this instance.</param>
    public SCGroupCalendar2Group(RecordData data)
    {
      // The record is checked against the link table's metadata before it is kept.
      Utilities.ValidateRecordData(data, SCGroupCalendar2GroupMetadata.Invariant);
      // The caller's instance is shared and not copied.
      _data = data;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar2Group"/> class.
    /// </summary>
    /// <param name="data">The associated data for this instance.</param>
    public static SCGroupCalendar2Group Create(RecordData data)
    {
      // Serves as the factory delegate when rows are converted into instances.
      return new SCGroupCalendar2Group(data);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the record data that holds the column values of this instance.
    /// </summary>
    public RecordData RecordData
    {
      get { return _data; }
    }

    /// <summary>
    /// Returns a copy of this instance.
    /// </summary>
    public SCGroupCalendar2Group Clone()
    {
      // The copy wraps the result of _data.Clone, so changes to it stay out of this instance.
      return Create(_data.Clone());
    }

    /// <summary>
    /// Gets or sets the value of the column "fldGroupCalendarId".
    /// </summary>
    public int SCGroupCalendarId
    {
      // Position 0. GetForeignKeys in the metadata binds this position to tblSCGroupCalendar.
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldGroupId".
    /// </summary>
    public int GroupId
    {
      // Position 1. GetForeignKeys in the metadata binds this position to tblGroup.
      get { return _data.GetInt32(1); }
      set { _data.SetInt32(1, value); }
    }
    #endregion
  }
}
