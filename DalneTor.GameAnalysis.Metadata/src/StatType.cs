/*
 * Wraps one RecordData record, checked against StatTypeMetadata.Invariant, and exposes each stored
 * field as a typed property. Each property reads and writes the record by field index, so the
 * object keeps no other state. The lead-in and lead-out setters each write two fields: the
 * millisecond value and a rounded whole-second value. Qualifiers 2 to 9 are reached through a
 * fixed index table, and licencee restrictions are kept as one '~'-joined string. Two static
 * methods convert between a 2-to-4-character code of uppercase letters and digits and a 32-bit
 * integer that holds one character per byte.
 */
using System; // For: ArgumentOutOfRangeException, Char

namespace DalneTor.GameAnalysis.Metadata
{
  public sealed class StatType
  {
    #region Constructor, Create, ToString

    /// <summary>
    /// Builds a fresh record from the same metadata that the other constructor validates against,
    /// so both constructors yield records of one shape.
    /// </summary>
    public StatType()
    {
      RecordData = new DalneTor.Metadata.RecordData(StatTypeMetadata.Invariant);
    }

    public StatType(DalneTor.Metadata.RecordData data)
    {
      // The check runs before the assignment, so RecordData is set only once validation has
      // returned.
      Utilities.ValidateRecordData(data, StatTypeMetadata.Invariant);
      // The given record is stored as is, so changes made through this object's properties land in
      // the caller's record.
      RecordData = data;
    }

    public static StatType Create(DalneTor.Metadata.RecordData data)
    {
      return new StatType(data);
    }

    public DalneTor.Metadata.RecordData RecordData { get; }

    public StatType Clone()
    {
      // Wraps the result of RecordData.Clone() rather than this record, and the copy passes
      // through the validating constructor again.
      return Create(RecordData.Clone());
    }
    #endregion

    #region Object field properties

    public string Code {
      get { return RecordData.GetString((int)StatTypeFieldIndex.fldStatType); }
      set { RecordData.SetString((int)StatTypeFieldIndex.fldStatType, value); }
    }
    public string Description {
      get { return RecordData.GetString((int)StatTypeFieldIndex.fldDescription); }
      set { RecordData.SetString((int)StatTypeFieldIndex.fldDescription, value); }
    }
    public bool RequiresPlayer {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresPlayer); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresPlayer, value); }
    }
    public bool AllowsUnknownPlayer {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldAllowsUnknownPlayer); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldAllowsUnknownPlayer, value); }
    }
    public bool RequiresTeam {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresTeam); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresTeam, value); }
    }
    public bool RequiresOfficial {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresOfficial); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresOfficial, value); }
    }
    public bool RequiresOpposition {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresOpposition); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresOpposition, value); }
    }
    public bool RequiresOppositionPlayer {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresOppositionPlayer); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresOppositionPlayer, value); }
    }
    public bool RequiresDistance {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresDistance); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresDistance, value); }
    }
    public bool RequiresFreeReason {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresFreeReason); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresFreeReason, value); }
    }
    public bool RequiresTackle {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresTackle); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresTackle, value); }
    }
    public bool RequiresPositionCode {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresPositionCode); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresPositionCode, value); }
    }
    public bool RequiresZone {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresZone); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresZone, value); }
    }
    public bool RequiresElapsedMillisecs {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldRequiresElapsedMillisecs); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldRequiresElapsedMillisecs, value); }
    }
    public int ContinuityStartMask {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldContinuityStartMask); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldContinuityStartMask, value); }
    }
    public int ContinuityEndMask {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldContinuityEndMask); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldContinuityEndMask, value); }
    }
    public int LeadInMillisecs {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldLeadInMillisecs); }
      set
      {
        // The field values are stored redundantly - once with seconds and once with millisecs
        RecordData.SetInt32((int)StatTypeFieldIndex.fldLeadInMillisecs, value);
        // Only the millisecond field is read back by the getter; the seconds field is derived
        // here. Math.Round defaults to rounding halves to even: 1499 gives 1, 1500 gives 2, and
        // 2500 also gives 2.
        RecordData.SetInt32((int)StatTypeFieldIndex.fldLeadIn, (int)Math.Round(value / 1000.0));
      }
    }
    public int LeadOutMillisecs {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldLeadOutMillisecs); }
      set
      {
        // The field values are stored redundantly - once with seconds and once with millisecs
        RecordData.SetInt32((int)StatTypeFieldIndex.fldLeadOutMillisecs, value);
        // Same rounding as the lead-in setter: 500 ms becomes 0 s and 1500 ms becomes 2 s.
        RecordData.SetInt32((int)StatTypeFieldIndex.fldLeadOut, (int)Math.Round(value / 1000.0));
      }
    }

    public bool ActiveFlag {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldActiveFlag); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldActiveFlag, value); }
    }
    public bool Visible {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldVisible); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldVisible, value); }
    }
    public int SortOrder {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldSortOrder); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldSortOrder, value); }
    }
    public int SummaryLevel {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldSummaryLevel); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldSummaryLevel, value); }
    }
    public bool IsAntiStat {
      get { return RecordData.GetBoolean((int)StatTypeFieldIndex.fldIsAntiStat); }
      set { RecordData.SetBoolean((int)StatTypeFieldIndex.fldIsAntiStat, value); }
    }
    /// <summary>
    /// An entry's position is the qualifier number minus 2: position 0 holds fldQualifier2 and
    /// position 7 holds fldQualifier9.
    /// </summary>
    private static readonly StatTypeFieldIndex[] _qualifierFieldIndexes = new[] {
        StatTypeFieldIndex.fldQualifier2,StatTypeFieldIndex.fldQualifier3,StatTypeFieldIndex.fldQualifier4,StatTypeFieldIndex.fldQualifier5,
        StatTypeFieldIndex.fldQualifier6,StatTypeFieldIndex.fldQualifier7,StatTypeFieldIndex.fldQualifier8,StatTypeFieldIndex.fldQualifier9 };
    // Returns a clone of the qualifier field indexes
    public static StatTypeFieldIndex[] GetQualifierFieldIndexes()
    {
      return Utilities.CloneFieldIndexArray(_qualifierFieldIndexes);
    }
    // Set a field by its long name - from 2..9 (not from 1..8!)
    public void SetQualifier(int qualifierLongNumber, int value)
    {
      // Example: qualifierLongNumber 5 maps to position 3, which is fldQualifier5. A number
      // outside 2..9 gives a position outside 0..7, and the array access throws
      // IndexOutOfRangeException.
      RecordData.SetInt32((int)_qualifierFieldIndexes[qualifierLongNumber - 2], value);
    }
    public int GetQualifier(int qualifierLongNumber)
    {
      // Uses the same number-minus-2 mapping as SetQualifier, so a value written for qualifier N
      // is read back by GetQualifier(N).
      return RecordData.GetInt32((int)_qualifierFieldIndexes[qualifierLongNumber - 2]);
    }

    public int Points {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldPoints); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldPoints, value); }
    }
    public int CallLevel {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldCallLevel); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldCallLevel, value); }
    }
    public int CallNumber {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldCallNumber); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldCallNumber, value); }
    }
    public int PlaylistForeColorArgb {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldPlaylistForeColorArgb); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldPlaylistForeColorArgb, value); }
    }
    public int PlaylistBackColorArgb {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldPlaylistBackColorArgb); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldPlaylistBackColorArgb, value); }
    }
    public int TimelineForeColorArgb {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldTimelineForeColorArgb); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldTimelineForeColorArgb, value); }
    }
    public int TimelineBackColorArgb {
      get { return RecordData.GetInt32((int)StatTypeFieldIndex.fldTimelineBackColorArgb); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldTimelineBackColorArgb, value); }
    }

    public StatTypePossessionAction PossessionAction {
      // The cast does not check that the stored integer is a defined StatTypePossessionAction
      // member, so any stored int comes back as that enum value.
      get { return (StatTypePossessionAction)RecordData.GetInt32((int)StatTypeFieldIndex.fldPossessionAction); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldPossessionAction, (int)value); }
    }
    public StatTypeElapsedTimeAction ElapsedTimeAction {
      get { return (StatTypeElapsedTimeAction)RecordData.GetInt32((int)StatTypeFieldIndex.fldElapsedTimeAction); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldElapsedTimeAction, (int)value); }
    }
    public string AntiCode {
      get { return RecordData.GetString((int)StatTypeFieldIndex.fldAntiStatType); }
      set { RecordData.SetString((int)StatTypeFieldIndex.fldAntiStatType, value); }
    }
    public StatTypeAcquisitionTypeId AcquisitionTypeId {
      get { return (StatTypeAcquisitionTypeId)RecordData.GetInt32((int)StatTypeFieldIndex.fldAcquisitionType); }
      set { RecordData.SetInt32((int)StatTypeFieldIndex.fldAcquisitionType, (int)value); }
    }

    private const char _restrictToLicenceeNameSeparator = '~';
    private const int CodeLengthMin = 2;
    private const int CodeLengthMax = 4;

    public string[] RestrictToLicenceeNames {
      get {
        // A null or empty string gives an empty array rather than Split's one-element array
        // holding "". Example: "A~B" gives ["A", "B"].
        var csv = RecordData.GetString((int)StatTypeFieldIndex.fldRestrictToLicenceeNames);
        return string.IsNullOrEmpty(csv)
          ? new string[] { }
          : csv.Split(_restrictToLicenceeNameSeparator);
      }
      // An empty array joins to "", which the getter turns back into an empty array, so "no
      // restriction" round-trips.
      set { RecordData.SetString((int)StatTypeFieldIndex.fldRestrictToLicenceeNames, string.Join(_restrictToLicenceeNameSeparator.ToString(), value)); }
    }

    public bool LicenceeCanSee(string licenceeName)
    {
      var names = RestrictToLicenceeNames;
      // With no names stored, every licencee can see the stat. Otherwise Array.IndexOf uses
      // default string equality, so the name must match an entry exactly, case included.
      return names.Length == 0 || Array.IndexOf(names, licenceeName) >= 0;
    }

    #endregion
    #region IdToCode/CodeToId

    // These functions are used to encode/decode the short string code for a Stat that is used in the C# and Javascript source code into a 32-bit integer, and vice-verse
    public static string IdToCode(int statTypeId)
    {
      // Reads the integer from its lowest byte upward. Each non-zero byte is written into chars
      // from the end backward, so the highest non-zero byte becomes the first character. Example:
      // 0x41420000 skips two zero bytes, puts 0x42 into chars[3] and 0x41 into chars[2], and
      // returns "AB".
      var workingValue = statTypeId;

      // The code length will increment for each non-null value
      var codeLength = 0;

      // Codes can't be longer than 4 characters
      var chars = new char[4];

      for (var i = 0; i < 4; ++i)
      {
        // A negative id has its top byte in 0x80..0xFF, so the last pass always rejects it with
        // the >= 128 test below.
        var byteValue = workingValue & 0xFF;
        workingValue >>= 8;
        if (byteValue != 0)
        {
          var c = (char)byteValue;
          // Validate each char, make sure it's alphanumeric and uppercase
          if (byteValue >= 128 || (!char.IsDigit(c) && (!char.IsLetter(c) || !char.IsUpper(c))))
            throw new ArgumentOutOfRangeException(nameof(statTypeId), $"Found unexpected char = '{c} (0x{byteValue:X2}) at index {i} for StatTypeId = {statTypeId}");

          ++codeLength;
          chars[4 - codeLength] = c;
        }
      }

      // An id of 0, or one with a single non-zero byte, yields a length of 0 or 1 and is rejected
      // here.
      if (codeLength < 2 || codeLength > 4)
        throw new ArgumentOutOfRangeException(nameof(statTypeId), $"Unexpected length = {codeLength} for StatTypeId = {statTypeId}");

      // The characters were filled from the right, so the code starts at position 4 - codeLength.
      // For "AB" that is chars[2..3].
      return new string(chars, 4 - codeLength, codeLength);
    }

    public static int CodeToId(string statTypeCode)
    {
      // A null code throws NullReferenceException here, before any range check.
      var codeLength = statTypeCode.Length;
      if (codeLength < 2 || codeLength > 4)
        throw new ArgumentOutOfRangeException(nameof(statTypeCode), $"Unexpected length = {codeLength} for StatTypeCode = '{statTypeCode}'");

      var statTypeId = 0;

      for (var i = 0; i < 4; ++i)
      {
        int byteValue;
        // Codes shorter than four characters are padded with zero bytes after their last
        // character. This puts the first character in the top byte: "AB" gives 0x41420000 and
        // "ABCD" gives 0x41424344.
        if (i < statTypeCode.Length)
        {
          var c = statTypeCode[i];
          byteValue = c;
          // The <= 0 test rejects '\0', which the encoding reserves as padding, so a code can't
          // contain it.
          if (byteValue <= 0 || byteValue >= 128 || (!char.IsDigit(c) && (!char.IsLetter(c) || !char.IsUpper(c))))
            throw new ArgumentOutOfRangeException(nameof(statTypeCode), $"Found unexpected char = '{c}' (0x{byteValue:X2}) at index {i} for StatTypeCode = '{statTypeCode}'");
        }
        else
          byteValue = 0;

        // Shifting before the OR moves each earlier character up one byte. After four passes, the
        // first character sits in bits 24 to 31 and, being below 128, keeps the id positive.
        statTypeId <<= 8;
        statTypeId |= byteValue;
      }

      return statTypeId;
    }

    #endregion
  }
}
