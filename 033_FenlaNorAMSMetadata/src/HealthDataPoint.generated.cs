using System;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
/// <summary>
/// Typed wrapper over one RecordData row of tblHealthDataPoint. Each property reads or writes its
/// column at the position given by HealthDataPointFieldIndex.
/// </summary>
public sealed class HealthDataPoint
{
  #region "Constructors"

  public HealthDataPoint()
  {
    _data = new RecordData(HealthDataPointMetadata.Invariant);
  }

  /// <summary>
  /// Rejects data that does not match HealthDataPointMetadata.Invariant, so the typed getters
  /// always index a record of this table's layout.
  /// </summary>
  public HealthDataPoint(RecordData data)
  {
    Utilities.ValidateRecordData(data, HealthDataPointMetadata.Invariant);

    _data = data;
  }

  public static HealthDataPoint Create(RecordData data)
  {
    return new HealthDataPoint(data);
  }

  public RecordData RecordData
  {
    get
    {
      return _data;
    }
  }
  #endregion

  #region "Clone"

  /// <summary>
  /// Copies the underlying RecordData, so changing the clone leaves the original unchanged.
  /// </summary>
  public HealthDataPoint Clone()
  {
    return Create(_data.Clone());
  }
  #endregion

  #region "Field Properties"

  public int HealthDataPointId
  {
    get
    {
      return _data.GetInt32((int)HealthDataPointFieldIndex.HealthDataPointId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.HealthDataPointId, value);
    }
  }

  public DateTime StartDate
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.StartDate);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.StartDate, value);
    }
  }

  public DateTime EndDate
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.EndDate);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.EndDate, value);
    }
  }

  public string Source
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.Source);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.Source, value);
    }
  }

  /// <summary>
  /// Stored as an int column and cast to and from QuantityType. A value stored in the column is
  /// returned as is, even when QuantityType has no member for it.
  /// </summary>
  public QuantityType DataType
  {
    get
    {
      return (QuantityType)_data.GetInt32((int)HealthDataPointFieldIndex.DataType);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.DataType, (int)value);
    }
  }

  public int PersonId
  {
    get
    {
      return _data.GetInt32((int)HealthDataPointFieldIndex.PersonId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.PersonId, value);
    }
  }

  public DateTime DateCreatedAMSUtc
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.DateCreatedAMSUtc);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.DateCreatedAMSUtc, value);
    }
  }

  /// <summary>
  /// Used as the foreign key to tblTest in the metadata.
  /// </summary>
  public int AssessmentId
  {
    get
    {
      return _data.GetInt32((int)HealthDataPointFieldIndex.AssessmentId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.AssessmentId, value);
    }
  }

  public string SourceRevision
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.SourceRevision);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.SourceRevision, value);
    }
  }

  public string Uuid
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.Uuid);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.Uuid, value);
    }
  }

  public string DeviceName
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.DeviceName);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.DeviceName, value);
    }
  }
  #endregion

  #region "Data"

  /// <summary>
  /// Readonly, so the wrapper keeps the same record for its whole lifetime, and changes go into
  /// that record.
  /// </summary>
  readonly RecordData _data;
  #endregion

}
}
