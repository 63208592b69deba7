using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  #region clsSCEntitySessionExerciseFieldHistory

  /// <summary>
  /// History record of a session exercise field value. It has the same value layout as
  /// SCEntitySessionExerciseField, shifted one position by HistoryId at field 0.
  /// </summary>
  public sealed class SCEntitySessionExerciseFieldHistory
  {
    #region Construction

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExerciseFieldHistory object.
    /// </summary>
    public SCEntitySessionExerciseFieldHistory()
    {
      _data = new(SCEntitySessionExerciseFieldHistoryMetadata.Invariant);
    }

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExerciseFieldHistory object whose data is based on the specified record data.
    /// </summary>
    public SCEntitySessionExerciseFieldHistory(RecordData data)
    {
      // Layout is checked first, and the given RecordData is kept, not copied.
      Utilities.ValidateRecordData(data, SCEntitySessionExerciseFieldHistoryMetadata.Invariant);
      _data = data;
    }

    /// <summary>
    /// Factory method. Creates a new SCEntitySessionExerciseFieldHistory object whose data is based on the specified record data.
    /// </summary>
    public static SCEntitySessionExerciseFieldHistory Create(RecordData data)
    {
      return new(data);
    }

    /// <summary>
    /// The data that this item is based on.
    /// </summary>
    public RecordData RecordData => _data;
    private readonly RecordData _data;

    /// <summary>
    /// Makes an identical copy of this item.
    /// </summary>
    public SCEntitySessionExerciseFieldHistory Clone()
    {
      return Create(_data.Clone());
    }
    #endregion

    #region Public properties

    public int HistoryId {
      get => _data.GetInt32(0);
      set => _data.SetInt32(0, value);
    }

    public int EntitySessionExerciseId {
      get => _data.GetInt32(1);
      set => _data.SetInt32(1, value);
    }

    /// <summary>
    /// Unchecked cast between int and SCExerciseFieldType.
    /// </summary>
    public SCExerciseFieldType ExerciseFieldId {
      get => (SCExerciseFieldType)_data.GetInt32(2);
      set => _data.SetInt32(2, (int)value);
    }

    public int EntitySessionId {
      get => _data.GetInt32(3);
      set => _data.SetInt32(3, value);
    }

    public int IntegerValue {
      get => _data.GetInt32(4);
      set => _data.SetInt32(4, value);
    }

    /// <summary>
    /// Stored at position 6, after FloatValue at 5, which is the same swap as in
    /// SCEntitySessionExerciseField.
    /// </summary>
    public string StringValue {
      get => _data.GetString(6);
      set => _data.SetString(6, value);
    }

    public double FloatValue {
      get => _data.GetDouble(5);
      set => _data.SetDouble(5, value);
    }

    /// <summary>
    /// Shares the StringValue column, so setting either one replaces the other.
    /// </summary>
    public bool BooleanValue {
      get => Utilities.UnwrapBooleanAsString(StringValue);
      set => StringValue = Utilities.WrapBooleanAsString(value);
    }

    #endregion
  }

  #endregion
}
