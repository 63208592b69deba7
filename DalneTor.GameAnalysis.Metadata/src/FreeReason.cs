/*
 * Typed wrapper around one tblFreeReason RecordData. Each property reads or writes a fixed field
 * position from 0 to 14, following the order of the field list in FreeReasonMetadata. The wrapper
 * holds no state besides that RecordData, so every change goes straight into the object the orm
 * layer works with.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public sealed class FreeReason {
    private readonly RecordData _data;

    /// <summary>
    /// A new instance starts from a RecordData built on FreeReasonMetadata.Invariant, so it matches
    /// the field layout the properties index into.
    /// </summary>
    public FreeReason() {
      _data = new RecordData(FreeReasonMetadata.Invariant);
    }

    /// <summary>
    /// The given data is checked against FreeReasonMetadata.Invariant before being kept. The
    /// instance then shares that RecordData object with the caller.
    /// </summary>
    public FreeReason(RecordData data) {
      Utilities.ValidateRecordData(data, FreeReasonMetadata.Invariant);
      _data = data;
    }

    /// <summary>
    /// Static factory with the shape a conversion delegate needs, the same role Country.Create
    /// plays in CountryOrm.FindAll.
    /// </summary>
    public static FreeReason Create(RecordData data) {
      return new FreeReason(data);
    }

    public RecordData RecordData {
      get { return _data; }
    }

    /// <summary>
    /// Builds the copy from _data.Clone() through Create, so the cloned data passes the same
    /// validation as any other wrapped record.
    /// </summary>
    public FreeReason Clone() {
      return Create(_data.Clone());
    }

    /// <summary>
    /// Position 0 matches fldFreeReason, the first entry of FreeReasonMetadata's field list, and
    /// each later property follows that list in order.
    /// </summary>
    public int FreeReasonId {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }

    public string Description {
      get { return _data.GetString(1); }
      set { _data.SetString(1, value); }
    }

    public bool ActiveFlag {
      get { return _data.GetBoolean(2); }
      set { _data.SetBoolean(2, value); }
    }

    public int SortOrder {
      get { return _data.GetInt32(3); }
      set { _data.SetInt32(3, value); }
    }

    public bool Default {
      get { return _data.GetBoolean(4); }
      set { _data.SetBoolean(4, value); }
    }

    public bool IsAttack {
      get { return _data.GetBoolean(5); }
      set { _data.SetBoolean(5, value); }
    }

    public bool IsGameArea1 {
      get { return _data.GetBoolean(6); }
      set { _data.SetBoolean(6, value); }
    }

    public bool IsGameArea2 {
      get { return _data.GetBoolean(7); }
      set { _data.SetBoolean(7, value); }
    }

    public bool IsGameArea3 {
      get { return _data.GetBoolean(8); }
      set { _data.SetBoolean(8, value); }
    }

    public bool IsGameArea4 {
      get { return _data.GetBoolean(9); }
      set { _data.SetBoolean(9, value); }
    }

    public bool IsGameArea5 {
      get { return _data.GetBoolean(10); }
      set { _data.SetBoolean(10, value); }
    }

    public bool IsGameArea6 {
      get { return _data.GetBoolean(11); }
      set { _data.SetBoolean(11, value); }
    }

    public bool IsGameArea7 {
      get { return _data.GetBoolean(12); }
      set { _data.SetBoolean(12, value); }
    }

    public bool IsGameArea8 {
      get { return _data.GetBoolean(13); }
      set { _data.SetBoolean(13, value); }
    }

    public bool IsGameArea9 {
      get { return _data.GetBoolean(14); }
      set { _data.SetBoolean(14, value); }
    }
  }
}
