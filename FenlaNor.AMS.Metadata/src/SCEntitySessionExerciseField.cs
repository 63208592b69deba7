using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  #region clsSCEntitySessionExerciseField

  /// <summary>
  /// Holds one field value of a session exercise. Only the slot that matches the field type is
  /// expected to be meaningful.
  /// </summary>
  public sealed class SCEntitySessionExerciseField
  {
    #region Construction

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExerciseField object.
    /// </summary>
    public SCEntitySessionExerciseField()
    {
      _data = new(SCEntitySessionExerciseFieldMetadata.Invariant);
    }

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExerciseField object whose data is based on the specified record data.
    /// </summary>
    public SCEntitySessionExerciseField(RecordData data)
    {
      // Fails on record data with another layout, and stores the given instance without copying
      // it.
      Utilities.ValidateRecordData(data, SCEntitySessionExerciseFieldMetadata.Invariant);
      _data = data;
    }

    /// <summary>
    /// Factory method. Creates a new SCEntitySessionExerciseField object whose data is based on the specified record data.
    /// </summary>
    public static SCEntitySessionExerciseField Create(RecordData data)
    {
      return new(data);
    }

    /// <summary>
    /// The data that this item is based on.
    /// </summary>
    public RecordData RecordData => _data;
    readonly RecordData _data;

    /// <summary>
    /// Makes an identical copy of this item.
    /// </summary>
    public SCEntitySessionExerciseField Clone()
    {
      return Create(_data.Clone());
    }
    #endregion

    #region Public properties

    public int EntitySessionExerciseId {
      get => _data.GetInt32(0);
      set => _data.SetInt32(0, value);
    }

    /// <summary>
    /// Cast to and from SCExerciseFieldType with no range check, so unknown stored numbers come
    /// back as undefined enum values.
    /// </summary>
    public SCExerciseFieldType ExerciseFieldId {
      get => (SCExerciseFieldType)_data.GetInt32(1);
      set => _data.SetInt32(1, (int)value);
    }

    public int EntitySessionId {
      get => _data.GetInt32(2);
      set => _data.SetInt32(2, value);
    }

    public int IntegerValue {
      get => _data.GetInt32(3);
      set => _data.SetInt32(3, value);
    }

    /// <summary>
    /// Stored at position 5 and FloatValue at 4, so property order here does not follow field
    /// order.
    /// </summary>
    public string StringValue {
      get => _data.GetString(5);
      set => _data.SetString(5, value);
    }

    public double FloatValue {
      get => _data.GetDouble(4);
      set => _data.SetDouble(4, value);
    }

    /// <summary>
    /// No column of its own. It is stored as text in StringValue, so setting it overwrites any
    /// string value and reading it parses that text.
    /// </summary>
    public bool BooleanValue {
      get => Utilities.UnwrapBooleanAsString(StringValue);
      set => StringValue = Utilities.WrapBooleanAsString(value);
    }

    #endregion
  }

  #endregion
}
