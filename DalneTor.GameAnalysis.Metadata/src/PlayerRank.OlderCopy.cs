/*
 * Gives typed access to one player-rank record: every property reads or writes a fixed slot of a
 * RecordData laid out by PlayerRankMetadata.Invariant, so the object holds no values of its own. A
 * constructor either builds a fresh record from the invariant metadata or checks a supplied record
 * against it. In both cases Init then runs with the record already in place. PlayerRankOrm drives
 * persistence through the RecordData property and uses PlayerId and RankCategoryId as the key.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public partial class PlayerRank {
    /// <summary>
    /// This is the only state. Every property below goes through it, and it is set once in a
    /// constructor before Init runs.
    /// </summary>
    private readonly RecordData _data;

    public PlayerRank() {
      // A new record takes its shape from the invariant metadata, so the slot numbers used by the
      // properties line up with its field layout.
      _data = new RecordData(PlayerRankMetadata.Invariant);
      Init();
    }

    public PlayerRank( RecordData data ) {
      // The supplied record is validated against the same invariant metadata the parameterless
      // constructor uses, before it is stored and before Init runs.
      Utilities.ValidateRecordData(data, PlayerRankMetadata.Invariant);
      _data = data;
      Init();
    }

    /// <summary>
    /// Factory usable as a method group; PlayerRankOrm.FindAll passes it to wrap each record read
    /// back from the IOrm.
    /// </summary>
    public static PlayerRank Create( RecordData data ) {
      return new PlayerRank(data);
    }

    /// <summary>
    /// Exposes the backing record itself. PlayerRankOrm hands it to every IOrm call, so values set
    /// through the properties are what gets selected into, inserted, updated or deleted.
    /// </summary>
    public RecordData RecordData {
      // DebuggerStepThrough makes the debugger step over these one-line accessors instead of into
      // them.
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data; }
    }

    /// <summary>
    /// Slot 0. Together with RankCategoryId in slot 1, it forms the pair that PlayerRankOrm.SetKey
    /// writes and GetKey reads, so Find and the static Delete overloads depend on these two slots.
    /// </summary>
    public int PlayerId {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(0); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(0, value); }
    }

    public int RankCategoryId {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(1); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(1, value); }
    }

    public int CurSeason {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(2); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(2, value); }
    }

    public int CurSeries {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(3); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(3, value); }
    }

    /// <summary>
    /// Each slot is read with the getter matching its type: GetDateTime here and for slot 28,
    /// GetBoolean for slot 8, GetFloat for slots 10 and 12, and GetInt32 or GetString elsewhere.
    /// </summary>
    public DateTime GameDateTimeUtc {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetDateTime(4); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetDateTime(4, value); }
    }

    public int RankTie {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(5); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(5, value); }
    }

    public int RankFinal {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(6); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(6, value); }
    }

    public int RankEstab {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(7); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(7, value); }
    }

    public bool RankedFlag {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetBoolean(8); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetBoolean(8, value); }
    }

    public int PointsTotal {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(9); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(9, value); }
    }

    public float PointsAverage {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetFloat(10); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetFloat(10, value); }
    }

    public int PointsCount {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(11); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(11, value); }
    }

    public float PointsVariance {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetFloat(12); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetFloat(12, value); }
    }

    public int WinTotal {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(13); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(13, value); }
    }

    public int LossTotal {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(14); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(14, value); }
    }

    public int DrawTotal {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(15); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(15, value); }
    }

    /// <summary>
    /// Slots 16 to 27 hold the twelve external-id strings as raw text. Unlike Pool, this class
    /// offers no packing or unpacking helpers for them.
    /// </summary>
    public string ExternalIds00 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(16); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(16, value); }
    }

    public string ExternalIds01 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(17); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(17, value); }
    }

    public string ExternalIds02 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(18); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(18, value); }
    }

    public string ExternalIds03 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(19); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(19, value); }
    }

    public string ExternalIds04 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(20); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(20, value); }
    }

    public string ExternalIds05 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(21); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(21, value); }
    }

    public string ExternalIds06 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(22); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(22, value); }
    }

    public string ExternalIds07 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(23); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(23, value); }
    }

    public string ExternalIds08 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(24); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(24, value); }
    }

    public string ExternalIds09 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(25); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(25, value); }
    }

    public string ExternalIds10 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(26); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(26, value); }
    }

    public string ExternalIds11 {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(27); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(27, value); }
    }

    /// <summary>
    /// Slots 28 and 29 close the layout; the properties cover slots 0 to 29 with no gaps.
    /// </summary>
    public DateTime UpdateDateTimeUtc {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetDateTime(28); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetDateTime(28, value); }
    }

    public int UpdateLicenceNumber {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(29); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(29, value); }
    }
  }
}
