using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
  #region Enumerations

  #region enuSCEntitySessionExerciseFieldIndex

  /// <summary>
  /// The unique field IDs for the SCEntitySessionExercise entity.
  /// </summary>
  public enum SCEntitySessionExerciseFieldIndex
  {
    /// <summary>
    /// fldEntitySessionExercise - int.
    /// </summary>
    fldEntitySessionExerciseId,

    /// <summary>
    /// fldPersonSession - int.
    /// </summary>
    fldPersonSessionId,

    /// <summary>
    /// fldName - string.
    /// </summary>
    fldName,

    /// <summary>
    /// fldCreatedBy - int.
    /// </summary>
    fldCreatedById,

    /// <summary>
    /// fldUpdatedBy - int.
    /// </summary>
    fldUpdatedById,

    /// <summary>
    /// fldDateCreated - DateTime.
    /// </summary>
    fldDateCreated,

    /// <summary>
    /// fldDateUpdated - DateTime.
    /// </summary>
    fldDateUpdated,

    /// <summary>
    /// fldSortOrder - int.
    /// </summary>
    fldSortOrder,

    /// <summary>
    /// fldExercise - int.
    /// </summary>
    fldExerciseId
  }

  #endregion

  #endregion


  #region Entity class

  #region clsSCEntitySessionExercise

  /// <summary>
  /// Wrapper over a RecordData that is laid out by SCEntitySessionExerciseMetadata. Property index
  /// N matches the SCEntitySessionExerciseFieldIndex member at position N.
  /// </summary>
  public sealed class SCEntitySessionExercise
  {
    readonly RecordData _data;

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExercise object.
    /// </summary>
    public SCEntitySessionExercise()
    {
      _data = new RecordData(SCEntitySessionExerciseMetadata.Invariant);
    }

    /// <summary>
    /// Constructor. Creates a new SCEntitySessionExercise object whose data is based on the specified record data.
    /// </summary>
    public SCEntitySessionExercise(RecordData data)
    {
      // Rejects record data built for a different layout before it is stored.
      Utilities.ValidateRecordData(data, SCEntitySessionExerciseMetadata.Invariant);
      // The given RecordData is kept, not copied, so the caller and this object share changes.
      _data = data;
    }

    /// <summary>
    /// Factory method. Creates a new SCEntitySessionExercise object whose data is based on the specified record data.
    /// </summary>
    public static SCEntitySessionExercise Create(RecordData data)
    {
      return new SCEntitySessionExercise(data);
    }

    /// <summary>
    /// The data that this item is based on.
    /// </summary>
    public RecordData RecordData => _data;

    /// <summary>
    /// Makes an identical copy of this item.
    /// </summary>
    public SCEntitySessionExercise Clone()
    {
      // Clones the underlying data so the copy does not share state with this item.
      return Create(_data.Clone());
    }

    /// <summary>
    /// Field 0 is the first field, which the other entities here use as the key.
    /// </summary>
    public int EntitySessionExerciseId {
      get => _data.GetInt32(0);
      set => _data.SetInt32(0, value);
    }

    public int PersonSessionId {
      get => _data.GetInt32(1);
      set => _data.SetInt32(1, value);
    }

    public string Name {
      get => _data.GetString(2);
      set => _data.SetString(2, value);
    }

    public int CreatedById {
      get => _data.GetInt32(3);
      set => _data.SetInt32(3, value);
    }

    public int UpdatedById {
      get => _data.GetInt32(4);
      set => _data.SetInt32(4, value);
    }

    public DateTime DateCreated {
      get => _data.GetDateTime(5);
      set => _data.SetDateTime(5, value);
    }

    public DateTime DateUpdated {
      get => _data.GetDateTime(6);
      set => _data.SetDateTime(6, value);
    }

    public int SortOrder {
      get => _data.GetInt32(7);
      set => _data.SetInt32(7, value);
    }

    /// <summary>
    /// Field 8, the last position. New fields must be appended after it to keep earlier indexes
    /// valid.
    /// </summary>
    public int ExerciseId {
      get => _data.GetInt32(8);
      set => _data.SetInt32(8, value);
    }
  }

  #endregion

  #endregion
}
