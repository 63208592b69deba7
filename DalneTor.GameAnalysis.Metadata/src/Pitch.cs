/*
 * Wraps one RecordData laid out by PitchMetadata.Invariant and exposes its 13 values as typed
 * properties, each reading and writing a fixed position in that record. The parameterless
 * constructor allocates a new record for that layout. The other passes a supplied record through
 * Utilities.ValidateRecordData against the same layout before keeping it. Every property goes
 * straight to the record, so the object holds no state of its own beyond that reference.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public sealed class Pitch
  {
    /// <summary>
    /// The reference never changes after construction; RecordData returns this same object, so
    /// changes made through the property or through the record are seen by both.
    /// </summary>
    private readonly RecordData _data;


    public Pitch()
    {
      _data = new RecordData(PitchMetadata.Invariant);
    }


    public Pitch(RecordData data)
    {
      Utilities.ValidateRecordData(data, PitchMetadata.Invariant);
      _data = data;
    }


    /// <summary>
    /// Factory form of the validating constructor, usable where a method group is needed.
    /// </summary>
    public static Pitch Create(RecordData data)
    {
      return new Pitch(data);
    }


    public RecordData RecordData { get { return _data; } }


    /// <summary>
    /// Wraps _data.Clone() through Create, so the cloned record goes through the same validation.
    /// </summary>
    public Pitch Clone()
    {
      return Create(_data.Clone());
    }


    #region Fields

    /// <summary>
    /// Positions 0 to 12 are record positions; each getter and setter pair must use the same index
    /// and the typed accessor that matches that field.
    /// </summary>
    public int PitchId
    {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }


    public double OuterXX1
    {
      get { return _data.GetDouble(1); }
      set { _data.SetDouble(1, value); }
    }


    public double OuterXX2
    {
      get { return _data.GetDouble(2); }
      set { _data.SetDouble(2, value); }
    }


    public double OuterYY1
    {
      get { return _data.GetDouble(3); }
      set { _data.SetDouble(3, value); }
    }


    public double OuterYY2
    {
      get { return _data.GetDouble(4); }
      set { _data.SetDouble(4, value); }
    }


    public int OuterBackColor
    {
      get { return _data.GetInt32(5); }
      set { _data.SetInt32(5, value); }
    }


    public int PitchBackColor
    {
      get { return _data.GetInt32(6); }
      set { _data.SetInt32(6, value); }
    }


    public double PitchWidth2Height
    {
      get { return _data.GetDouble(7); }
      set { _data.SetDouble(7, value); }
    }


    public double InFieldXX
    {
      get { return _data.GetDouble(8); }
      set { _data.SetDouble(8, value); }
    }


    public double InFieldYY
    {
      get { return _data.GetDouble(9); }
      set { _data.SetDouble(9, value); }
    }


    public int PhysicalWidth
    {
      get { return _data.GetInt32(10); }
      set { _data.SetInt32(10, value); }
    }


    public int PhysicalLength
    {
      get { return _data.GetInt32(11); }
      set { _data.SetInt32(11, value); }
    }


    public bool IsVertical
    {
      get { return _data.GetBoolean(12); }
      set { _data.SetBoolean(12, value); }
    }
    #endregion
  }
}
