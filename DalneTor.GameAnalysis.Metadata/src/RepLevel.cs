/*
 * Wraps one RecordData laid out by RepLevelMetadata.Invariant and exposes its first seven fields
 * as typed properties that read and write that record directly by field position. The constructors
 * either build new data from the metadata or adopt caller-supplied data after validating it
 * against the same layout.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
  public sealed class RepLevel
  {
    public RepLevel()
    {
      _data = new RecordData(RepLevelMetadata.Invariant);
    }

    //-----------------------------------------------------------------------------

    public RepLevel(RecordData data)
    {
      // Supplied data is checked against RepLevelMetadata.Invariant before it is kept, so the
      // positional getters below match its layout.
      Utilities.ValidateRecordData(data, RepLevelMetadata.Invariant);
      _data = data;
    }

    //-----------------------------------------------------------------------------

    public static RepLevel Create(RecordData data)
    {
      return new RepLevel(data);
    }

    //-----------------------------------------------------------------------------

    public RecordData RecordData
    {
      get
      {
        return _data;
      }
    }

    //-----------------------------------------------------------------------------

    public RepLevel Clone()
    {
      // The copied data goes back through Create, so the clone is validated again and holds its
      // own RecordData object.
      return Create(_data.Clone());
    }

    //-----------------------------------------------------------------------------

    // Properties

    public int RepLevelId
    {
      get
      {
        // Positions 0 to 6 follow the order of the field list in RepLevelMetadata; its fields at
        // positions 7 and 8 have no property here.
        return _data.GetInt32(0);
      }
      set
      {
        _data.SetInt32(0, value);
      }
    }
    public string Name
    {
      get
      {
        return _data.GetString(1);
      }
      set
      {
        _data.SetString(1, value);
      }
    }
    public string Description
    {
      get
      {
        return _data.GetString(2);
      }
      set
      {
        _data.SetString(2, value);
      }
    }
    public bool Above1stGradeFlag
    {
      get
      {
        return _data.GetBoolean(3);
      }
      set
      {
        _data.SetBoolean(3, value);
      }
    }
    public bool ActiveFlag
    {
      get
      {
        return _data.GetBoolean(4);
      }
      set
      {
        _data.SetBoolean(4, value);
      }
    }
    public int SortOrder
    {
      get
      {
        return _data.GetInt32(5);
      }
      set
      {
        _data.SetInt32(5, value);
      }
    }
    public bool DefaultFlag
    {
      get
      {
        return _data.GetBoolean(6);
      }
      set
      {
        _data.SetBoolean(6, value);
      }
    }
    
    //-----------------------------------------------------------------------------

    private readonly RecordData _data;
  }
}
