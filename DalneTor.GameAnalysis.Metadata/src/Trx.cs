using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
  /// <summary>
  /// Generated class for entity type 'Trx'.
  /// </summary>
  /// <completionlist cref="DalneTor.GameAnalysis.Metadata.Trx" />
  
  public sealed class Trx
  {
    /// <summary>
    /// All field values live in this record. The properties below read and write it by fixed field
    /// position, not by declaration order. For example, Possession is position 23 and Score is
    /// position 32.
    /// </summary>
    private readonly RecordData _data;
    
    // Shortcut fields	
    private static readonly TrxFieldIndex[] LongFieldIndexes = {TrxFieldIndex.fldLong1,TrxFieldIndex.fldLong2,TrxFieldIndex.fldLong3,TrxFieldIndex.fldLong4,TrxFieldIndex.fldLong5,TrxFieldIndex.fldLong6,TrxFieldIndex.fldLong7,TrxFieldIndex.fldLong8,TrxFieldIndex.fldLong9};
    
    
    #region Public constants: Set / get lengths
    
    /// <summary>Highest number N of the fields 'LongN' ('Long1' .. 'Long9').</summary>
    public const int MaxLongNumber = 9;
    
    #endregion
    
    #region Constructors
    /// <summary>
    /// Create new instance, with record data filled with default values.
    /// </summary>
    public Trx()
    {
      _data = new RecordData(TrxMetadata.Invariant);
    }
    
    
    /// <summary>
    /// Create new instance wrapping given record data.
    /// </summary>
    /// <param name="data">raw data (valid and non-null)</param>
    /// <exception cref="ArgumentException">data is not valid</exception>
    public Trx(RecordData data)
    {
      // Throws ArgumentException unless the record matches Trx's metadata. The record is then kept
      // by reference rather than copied.
      Utilities.ValidateRecordData(data, TrxMetadata.Invariant);
      _data = data;
    }
    
    
    /// <summary>
    /// Create new instance wrapping given record data.
    /// </summary>
    /// <param name="data">raw data (valid and non-null)</param>
    public static Trx Create(RecordData data)
    {
      return new Trx(data);
    }
    #endregion
    
    #region Plumbing
    
    /// <summary>
    /// Gets record data.
    /// </summary>
    public RecordData RecordData
    {
      get { return _data; }
    }
    
    /// <summary>
    /// Create a new instance and initializes it with a copy of this instance's record data.
    /// </summary>
    public Trx Clone()
    {
      // The record is cloned before wrapping, so changes to the clone do not reach this instance.
      return Create(_data.Clone());
    }
    #endregion
    
    #region Public properties: Field access
    
    
    /// <summary>Gets or sets field 'MatchId'.</summary>
    public int MatchId
    {
      get { return _data.GetInt32(0); }
      set { _data.SetInt32(0, value); }
    }
    
    
    /// <summary>Gets or sets field 'CallNumber'.</summary>
    public int CallNumber
    {
      get { return _data.GetInt32(1); }
      set { _data.SetInt32(1, value); }
    }
    
    
    /// <summary>Gets or sets field 'Id'.</summary>
    public int Id
    {
      get { return _data.GetInt32(2); }
      set { _data.SetInt32(2, value); }
    }
    
    
    /// <summary>Gets or sets field 'TrxType'.</summary>
    public string TrxType
    {
      get { return _data.GetString(3); }
      set { _data.SetString(3, value); }
    }
    
    
    /// <summary>Gets or sets field 'ClubId'.</summary>
    public int ClubId
    {
      get { return _data.GetInt32(4); }
      set { _data.SetInt32(4, value); }
    }
    
    
    /// <summary>Gets or sets field 'OppositionId'.</summary>
    public int OppositionId
    {
      get { return _data.GetInt32(5); }
      set { _data.SetInt32(5, value); }
    }
    
    
    /// <summary>Gets or sets field 'PeriodId'.</summary>
    public int PeriodId
    {
      get { return _data.GetInt32(6); }
      set { _data.SetInt32(6, value); }
    }
    
    
    /// <summary>Gets or sets field 'PlayerId'.</summary>
    public int PlayerId
    {
      get { return _data.GetInt32(7); }
      set { _data.SetInt32(7, value); }
    }
    
    
    /// <summary>Gets or sets field 'OppositionPlayerId'.</summary>
    public int OppositionPlayerId
    {
      get { return _data.GetInt32(8); }
      set { _data.SetInt32(8, value); }
    }
    
    
    /// <summary>Gets or sets field 'FreeReasonId'.</summary>
    public int FreeReasonId
    {
      get { return _data.GetInt32(9); }
      set { _data.SetInt32(9, value); }
    }
    
    
    /// <summary>Gets or sets field 'DistanceCms'.</summary>
    public int DistanceCms
    {
      get { return _data.GetInt32(10); }
      set { _data.SetInt32(10, value); }
    }
    
    
    /// <summary>Gets or sets field 'OfficialId'.</summary>
    public int OfficialId
    {
      get { return _data.GetInt32(11); }
      set { _data.SetInt32(11, value); }
    }
    
    
    /// <summary>Gets or sets field 'ZoneId'.</summary>
    public int ZoneId
    {
      get { return _data.GetInt32(12); }
      set { _data.SetInt32(12, value); }
    }
    
    
    /// <summary>Gets or sets field 'Possession'.</summary>
    public int Possession
    {
      get { return _data.GetInt32(23); }
      set { _data.SetInt32(23, value); }
    }
    
    
    /// <summary>Gets or sets field 'Tackle'.</summary>
    public int Tackle
    {
      get { return _data.GetInt32(24); }
      set { _data.SetInt32(24, value); }
    }
    
    
    /// <summary>Gets or sets field 'Score'.</summary>
    public short Score
    {
      get { return _data.GetInt16(32); }
      set { _data.SetInt16(32, value); }
    }
    
    
    /// <summary>Gets or sets field 'OppScore'.</summary>
    public short OppScore
    {
      get { return _data.GetInt16(33); }
      set { _data.SetInt16(33, value); }
    }
    
    
    /// <summary>Gets or sets field 'PitchX'.</summary>
    public double PitchX
    {
      get { return _data.GetDouble(25); }
      set { _data.SetDouble(25, value); }
    }
    
    
    /// <summary>Gets or sets field 'PitchY'.</summary>
    public double PitchY
    {
      get { return _data.GetDouble(26); }
      set { _data.SetDouble(26, value); }
    }
    
    
    /// <summary>Gets or sets field 'MillisecsMode'.</summary>
    public SecureMillisecsMode MillisecsMode
    {
      // The stored int is cast straight to the enum without a range check. An unknown stored value
      // comes back as an undefined SecureMillisecsMode.
      get { return (SecureMillisecsMode)_data.GetInt32(27); }
      set { _data.SetInt32(27, (int)value); }
    }
    
    
    /// <summary>Gets or sets field 'Millisecs'.</summary>
    public int Millisecs
    {
      get { return _data.GetInt32(28); }
      set { _data.SetInt32(28, value); }
    }
    
    
    /// <summary>Gets or sets field 'EndMillisecs'.</summary>
    public int EndMillisecs
    {
      // EndMillisecs uses field 30 and GameMillisecs uses field 29. Their positions do not follow
      // the order of the properties here.
      get { return _data.GetInt32(30); }
      set { _data.SetInt32(30, value); }
    }
    
    
    /// <summary>Gets or sets field 'GameMillisecs'.</summary>
    public int GameMillisecs
    {
      get { return _data.GetInt32(29); }
      set { _data.SetInt32(29, value); }
    }
    
    /// <summary>
    /// Convert milliseconds to game interval number (base 1).
    /// </summary>
    public int IntervalMins(int secsPerInterval)
    {
      // The interval is based on Millisecs, the time within the period. GameIntervalMins uses
      // GameMillisecs instead.
      return ConvertMillisecsToInterval(Millisecs, secsPerInterval);
    }
    
    /// <summary>
    /// Convert game milliseconds to game interval number (base 1).
    /// </summary>
    public int GameIntervalMins(int secsPerInterval)
    {
      return ConvertMillisecsToInterval(GameMillisecs, secsPerInterval);
    }
    
    private static int ConvertMillisecsToSecs(int millisecs)
    {
      // Rounds to the nearest second before any division. Math.Round defaults to banker's
      // rounding, so 2500 ms gives 2 s and 3500 ms gives 4 s.
      return checked((int)Math.Round(millisecs / 1000.0));
    }
    
    private static int ConvertMillisecsToInterval(int millisecs, int secsPerInterval)
    {
      // note: intervals are counted from 1
      var ss = ConvertMillisecsToSecs(millisecs);
      // With 60 s per interval, 59400 ms rounds to 59 s and lands in interval 1, while 59600 ms
      // rounds to 60 s and lands in interval 2. A secsPerInterval of zero throws
      // DivideByZeroException.
      return checked(1 + ss / secsPerInterval);
    }
    
    
    /// <summary>Gets or sets field 'ContinuityMask'.</summary>
    public int ContinuityMask
    {
      get { return _data.GetInt32(31); }
      set { _data.SetInt32(31, value); }
    }
    
    
    /// <summary>Gets or sets field 'PositionKey'.</summary>
    public int PositionKey
    {
      get { return _data.GetInt32(22); }
      set { _data.SetInt32(22, value); }
    }
    
    /// <summary>
    /// Set the value of field LongN, where N is 1..9.
    /// </summary>
    public void SetLongByNumber(int number, int value)
    {
      // number must be in 1..MaxLongNumber. Zero or anything above 9 throws
      // IndexOutOfRangeException from the array lookup.
      _data.SetInt32((int)LongFieldIndexes[checked(number-1)], value);
    }
    
    /// <summary>
    /// Get the value of field LongN, where N is 1..9.
    /// </summary>
    public int GetLongByNumber(int number)
    {
      return _data.GetInt32((int)LongFieldIndexes[checked(number-1)]);
    }
    #endregion
    
    #region Public methods: Calculations
    
    /// <summary>
    /// Calculate the Time of Day (TOD) at the location of this touch/event within a game.
    /// </summary>
    /// <remarks>
    /// The calculation requires that the respective period has a valid time stamp.
    /// </remarks>
    /// <param name="match">the match this event belongs to</param>
    /// <returns>the estimated time-of-day for this event's time point,
    /// or <see cref="FP.UnknownDate"/> if the period option has no time info</returns>
    /// <seealso cref="CalculateTod(DateTime)"/>
    public DateTime CalculateTod(Match match)
    {
      // A PeriodId of 0 is treated as period 1. The match's period time stamps are indexed from 0,
      // hence the minus one.
      int periodId = PeriodId != 0 ? PeriodId : 1;
      var periodTod = match.GetTOD(checked(periodId - 1));
      // An unknown period time stamp is passed through as FP.UnknownDate. Millisecs is never added
      // to it.
      if (periodTod == FP.UnknownDate) return FP.UnknownDate;
      return CalculateTod(periodTod);
    }
    
    
    /// <summary>
    /// Calculate the Time of Day (TOD) at the location of this touch/event within a game.
    /// </summary>
    /// <para>
    /// The calculation uses this instance's fields Millisecs and PeriodId.
    /// </para>
    /// <param name="periodTod">
    /// the time-of-day of this touch/event's period
    /// </param>
    /// <returns>the estimated time-of-day for this event's time point</returns>
    /// <seealso cref="CalculateTod(Match)"/>
    public DateTime CalculateTod(DateTime periodTod)
    {
      // Only Millisecs is added to the period's start time. GameMillisecs plays no part in this
      // estimate.
      return periodTod.AddMilliseconds(Millisecs);
    }
    
    
    #endregion
  } // Trx
} // DalneTor.GameAnalysis.Metadata
