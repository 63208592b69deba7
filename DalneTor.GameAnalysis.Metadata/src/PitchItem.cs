/*
 * Wraps one tblPitchItems record, described by PitchItemMetadata.Invariant, and exposes its 23
 * fields as typed properties over fixed positions. The positions follow the field order in
 * PitchItemMetadata.GetInvariantFieldMetadata, not the order the properties are declared in.
 * FillColor, IsFilled and Eccentricity sit at 11, 12 and 21 although they are declared last.
 * Construction either allocates a record for that layout or validates a supplied one, and Clone
 * wraps a cloned record the same way.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public sealed class PitchItem
  {
    /// <summary>
    /// Shared with whoever reads RecordData; all property changes land in this one record.
    /// </summary>
    private readonly RecordData _data;


    public PitchItem()
    {
      _data = new RecordData(PitchItemMetadata.Invariant);
    }


    public PitchItem(RecordData data)
    {
      Utilities.ValidateRecordData(data, PitchItemMetadata.Invariant);
      _data = data;
    }


    public static PitchItem Create(RecordData data)
    {
      return new PitchItem(data);
    }


    public RecordData RecordData { get { return _data; } }


    public PitchItem Clone()
    {
      return Create(_data.Clone());
    }


    #region Fields

    /// <summary>
    /// Position 0 is fldPitch, the field the metadata's foreign key ties to tblPitch.
    /// </summary>
    public int PitchId
    {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }


    public int ItemNo
    {
      get { return _data.GetInt32(1); }
      set { _data.SetInt32(1, value); }
    }


    public string Description
    {
      get { return _data.GetString(2); }
      set { _data.SetString(2, value); }
    }


    public double XX1
    {
      get { return _data.GetDouble(3); }
      set { _data.SetDouble(3, value); }
    }


    public double YY1
    {
      get { return _data.GetDouble(4); }
      set { _data.SetDouble(4, value); }
    }


    public double XX2
    {
      get { return _data.GetDouble(5); }
      set { _data.SetDouble(5, value); }
    }


    public double YY2
    {
      get { return _data.GetDouble(6); }
      set { _data.SetDouble(6, value); }
    }


    public double XX3
    {
      get { return _data.GetDouble(7); }
      set { _data.SetDouble(7, value); }
    }


    public double YY3
    {
      get { return _data.GetDouble(8); }
      set { _data.SetDouble(8, value); }
    }


    public double XX4
    {
      get { return _data.GetDouble(9); }
      set { _data.SetDouble(9, value); }
    }


    public double YY4
    {
      get { return _data.GetDouble(10); }
      set { _data.SetDouble(10, value); }
    }


    /// <summary>
    /// Stored as an int at 13 (fldItemType); the enum cast is unchecked, so any stored int comes
    /// back as a PitchItemType value even when no member has that number.
    /// </summary>
    public PitchItemType ItemType
    {
      get { return (PitchItemType)_data.GetInt32(13); }
      set { _data.SetInt32(13, (int)value); }
    }


    public int ForeColor
    {
      get { return _data.GetInt32(14); }
      set { _data.SetInt32(14, value); }
    }


    public string FontName
    {
      get { return _data.GetString(15); }
      set { _data.SetString(15, value); }
    }


    public bool FontBold
    {
      get { return _data.GetBoolean(16); }
      set { _data.SetBoolean(16, value); }
    }


    public bool FontItalic
    {
      get { return _data.GetBoolean(17); }
      set { _data.SetBoolean(17, value); }
    }


    public int FontSize
    {
      get { return _data.GetInt32(18); }
      set { _data.SetInt32(18, value); }
    }


    public int LineWeight
    {
      get { return _data.GetInt32(19); }
      set { _data.SetInt32(19, value); }
    }


    public double DashLength
    {
      get { return _data.GetDouble(20); }
      set { _data.SetDouble(20, value); }
    }


    /// <summary>
    /// Text is the last field, position 22; positions 11, 12 and 21 belong to the properties below.
    /// </summary>
    public string Text
    {
      get { return _data.GetString(22); }
      set { _data.SetString(22, value); }
    }


    /// <summary>
    /// FillColor and IsFilled sit between YY4 (10) and ItemType (13) in the record, matching
    /// fldFillColor and fldIsFilled in the metadata.
    /// </summary>
    public int FillColor
    {
      get { return _data.GetInt32(11); }
      set { _data.SetInt32(11, value); }
    }


    public bool IsFilled
    {
      get { return _data.GetBoolean(12); }
      set { _data.SetBoolean(12, value); }
    }


    public double Eccentricity
    {
      get { return _data.GetDouble(21); }
      set { _data.SetDouble(21, value); }
    }
    #endregion
  }
}
