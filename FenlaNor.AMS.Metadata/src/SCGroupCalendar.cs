using System;

using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  /// <summary>
  /// Represents a row of the database table "tblSCGroupCalendar" and offers properties to inspect its meta data.
  /// </summary>
  public sealed class SCGroupCalendar
  {
    #region Fields
    /// <summary>
    /// Every property reads and writes through this record, so an instance holds no column values
    /// of its own.
    /// </summary>
    private readonly RecordData _data;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar"/> class.
    /// </summary>
    public SCGroupCalendar()
    {
      // A new record is built from this table's invariant metadata, which fixes its column layout.
      _data = new RecordData(SCGroupCalendarMetadata.Invariant);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar"/> class.
    /// </summary>
    /// <param name="data">The associated data for this instance.</param>
    public SCGroupCalendar(RecordData data)
    {
      // The record is checked against this table's metadata before it is stored, so a record built
      // for a different table is not kept silently.
      Utilities.ValidateRecordData(data, SCGroupCalendarMetadata.Invariant);
      // The caller's RecordData instance is kept as it is. Later changes made through either
      // reference show up in both.
      _data = data;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SCGroupCalendar"/> class.
    /// </summary>
    /// <param name="data">The associated data for this instance.</param>
    public static SCGroupCalendar Create(RecordData data)
    {
      // Matches the delegate shape that the bulk conversion helpers take for building instances.
      return new SCGroupCalendar(data);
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
    public SCGroupCalendar Clone()
    {
      // The copy wraps the result of _data.Clone in a new instance rather than sharing the current
      // record.
      return Create(_data.Clone());
    }

    /// <summary>
    /// Gets or sets the value of the column "fldGroupCalendarId".
    /// </summary>
    public int SCGroupCalendarId
    {
      // Column position 0. Each accessor below is bound to its position and not to the order in
      // which it is declared.
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldName".
    /// </summary>
    public string Name
    {
      get { return _data.GetString(1); }
      set { _data.SetString(1, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldModifiedBy".
    /// </summary>
    public int ModifiedBy
    {
      // Position 3. This property is declared before Creator, yet it comes after Creator in the
      // record.
      get { return _data.GetInt32(3); }
      set { _data.SetInt32(3, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldCreator".
    /// </summary>
    public int Creator
    {
      // Position 2.
      get { return _data.GetInt32(2); }
      set { _data.SetInt32(2, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldDateCreated".
    /// </summary>
    public DateTime DateCreated
    {
      get { return _data.GetDateTime(4); }
      set { _data.SetDateTime(4, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldDateLastUpdated".
    /// </summary>
    public DateTime DateLastUpdated
    {
      get { return _data.GetDateTime(5); }
      set { _data.SetDateTime(5, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldImage".
    /// </summary>
    public int Image
    {
      // Holds an int column value.
      get { return _data.GetInt32(6); }
      set { _data.SetInt32(6, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldBackgroundColor".
    /// </summary>
    public int BackgroundColor
    {
      // The colour is stored as an int column value.
      get { return _data.GetInt32(7); }
      set { _data.SetInt32(7, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldForegroundColor".
    /// </summary>
    public int ForegroundColor
    {
      get { return _data.GetInt32(8); }
      set { _data.SetInt32(8, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldAccessGrantedViaGroupMembership".
    /// </summary>
    public bool AccessGrantedViaGroupMembership
    {
      // Position 9. It is read and written as a boolean.
      get { return _data.GetBoolean(9); }
      set { _data.SetBoolean(9, value); }
    }
    /// <summary>
    /// Gets or sets the value of the column "fldRegionId".
    /// </summary>
    public int RegionId
    {
      // Position 10 is the last column handled by this class.
      get { return _data.GetInt32(10); }
      set { _data.SetInt32(10, value); }
    }
    #endregion
  }
}
