/*
 * Typed wrapper over one RecordData laid out by HealthDataPointMetadata.Invariant: each property
 * reads or writes a slot of that record by casting a HealthDataPointFieldIndex to int. The record
 * is either built fresh from the invariant or supplied and checked by ValidateRecordData. The same
 * instance is exposed through RecordData, so edits made through either path show up in both.
 */
using System;

using DalneTor.Metadata;


namespace FenlaNor.AMS.Metadata
{
public sealed class HealthDataPoint
{
  #region "Constructors"

  public HealthDataPoint()
  {
    _data = new RecordData(HealthDataPointMetadata.Invariant);
  }

  /// <summary>
  /// Keeps the given record as its backing store instead of copying it, once ValidateRecordData has
  /// checked it against the invariant.
  /// </summary>
  public HealthDataPoint(RecordData data)
  {
    Utilities.ValidateRecordData(data, HealthDataPointMetadata.Invariant);

    _data = data;
  }

  /// <summary>
  /// Static factory shaped for use as a method group, as Clone uses it here.
  /// </summary>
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
  /// Wraps _data.Clone() through Create, so the clone passes the same ValidateRecordData check as
  /// any supplied record.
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
      return _data.GetInt32((int)HealthDataPointFieldIndex.fldHealthDataPointId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.fldHealthDataPointId, value);
    }
  }

  public DateTime StartDate
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.fldStartDate);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.fldStartDate, value);
    }
  }

  public DateTime EndDate
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.fldEndDate);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.fldEndDate, value);
    }
  }

  public string Source
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.fldSource);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.fldSource, value);
    }
  }

  /// <summary>
  /// Stored as an Int32 and cast both ways, so any stored int becomes a QuantityType, whether or
  /// not it matches a defined member.
  /// </summary>
  public QuantityType DataType
  {
    get
    {
      return (QuantityType)_data.GetInt32((int)HealthDataPointFieldIndex.fldDataType);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.fldDataType, (int)value);
    }
  }

  public int PersonId
  {
    get
    {
      return _data.GetInt32((int)HealthDataPointFieldIndex.fldPersonId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.fldPersonId, value);
    }
  }

  public DateTime DateCreatedAMSUtc
  {
    get
    {
      return _data.GetDateTime((int)HealthDataPointFieldIndex.fldDateCreatedAMSUtc);
    }

    set 
    {
      _data.SetDateTime((int)HealthDataPointFieldIndex.fldDateCreatedAMSUtc, value);
    }
  }

  public int AssessmentId
  {
    get
    {
      return _data.GetInt32((int)HealthDataPointFieldIndex.fldAssessmentId);
    }

    set 
    {
      _data.SetInt32((int)HealthDataPointFieldIndex.fldAssessmentId, value);
    }
  }

  public string SourceRevision
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.fldSourceRevision);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.fldSourceRevision, value);
    }
  }

  public string Uuid
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.fldUuid);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.fldUuid, value);
    }
  }

  public string DeviceName
  {
    get
    {
      return _data.GetString((int)HealthDataPointFieldIndex.fldDeviceName);
    }

    set 
    {
      _data.SetString((int)HealthDataPointFieldIndex.fldDeviceName, value);
    }
  }
  #endregion

  #region "Data"

  /// <summary>
  /// Readonly, so an instance keeps one record for its whole life; the contents still change
  /// through the setters and through the RecordData property.
  /// </summary>
  readonly RecordData _data;
  #endregion

}
}
