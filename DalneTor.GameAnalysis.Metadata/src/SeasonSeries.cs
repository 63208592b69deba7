/*
 * Wraps one season-series record, held in a single RecordData, and gives each column a typed
 * property that reads and writes it by its SeasonSeriesFieldIndex value. The wrapper keeps no
 * state besides that record, so any change made through a property goes straight into the
 * RecordData that RecordData returns. The four cricket power-play lists are each stored as one
 * '~'-separated string, which the getter parses again on every read. The twelve external-id
 * columns are reached by a slot position from 0 to 11, mapped through a static table, with packing
 * and unpacking done by ExternalIdsHelper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata {

  public sealed class SeasonSeries {
    /// <summary>
    /// Slot position to column: the index argument of every ExternalIds method selects an entry
    /// here, so the order fixes which column each slot means. An index outside 0..11 throws
    /// IndexOutOfRangeException before the record is touched.
    /// </summary>
    private static readonly SeasonSeriesFieldIndex[] _externalIdsFieldIndexes = new SeasonSeriesFieldIndex[] {
      SeasonSeriesFieldIndex.fldExternalIds0,
      SeasonSeriesFieldIndex.fldExternalIds1,
      SeasonSeriesFieldIndex.fldExternalIds2,
      SeasonSeriesFieldIndex.fldExternalIds3,
      SeasonSeriesFieldIndex.fldExternalIds4,
      SeasonSeriesFieldIndex.fldExternalIds5,
      SeasonSeriesFieldIndex.fldExternalIds6,
      SeasonSeriesFieldIndex.fldExternalIds7,
      SeasonSeriesFieldIndex.fldExternalIds8,
      SeasonSeriesFieldIndex.fldExternalIds9,
      SeasonSeriesFieldIndex.fldExternalIds10,
      SeasonSeriesFieldIndex.fldExternalIds11,
    };

    /// <summary>
    /// The only storage this class has; every property and method reads or writes this record.
    /// </summary>
    private readonly RecordData _data;

    /// <summary>
    /// Builds a new record against the SeasonSeries invariant metadata, so it has that table's
    /// column layout.
    /// </summary>
    public SeasonSeries() {
      _data = new RecordData(SeasonSeriesMetadata.Invariant);
    }

    public SeasonSeries(RecordData data) {
      // The record is checked against the same invariant metadata before it is stored. The object
      // passed in is kept as it is, so the caller and this wrapper share it.
      Utilities.ValidateRecordData(data, SeasonSeriesMetadata.Invariant);
      _data = data;
    }

    public static SeasonSeries Create(RecordData data) {
      return new SeasonSeries(data);
    }

    /// <summary>
    /// Returns the live record itself, so writes made through it show up in this wrapper's
    /// properties.
    /// </summary>
    public RecordData RecordData {
      get {
        return _data;
      }
    }

    /// <summary>
    /// The record is cloned first and then wrapped through Create, so the copy passes the same
    /// validation as any record passed in.
    /// </summary>
    public SeasonSeries Clone() {
      return Create(_data.Clone());
    }

    public int SeasonId {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldSeason);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldSeason, value);
      }
    }

    public int SeriesId {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldSeries);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldSeries, value);
      }
    }

    public int SeasonSeriesId {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldSeasonSeries);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldSeasonSeries, value);
      }
    }

    public string ContemporaryName {
      get {
        return _data.GetString((int)SeasonSeriesFieldIndex.fldContemporaryName);
      }
      set {
        _data.SetString((int)SeasonSeriesFieldIndex.fldContemporaryName, value);
      }
    }

    public DateTime DateStart {
      get {
        return _data.GetDateTime((int)SeasonSeriesFieldIndex.fldDateStart);
      }
      set {
        _data.SetDateTime((int)SeasonSeriesFieldIndex.fldDateStart, value);
      }
    }

    public DateTime DateEnd {
      get {
        return _data.GetDateTime((int)SeasonSeriesFieldIndex.fldDateEnd);
      }
      set {
        _data.SetDateTime((int)SeasonSeriesFieldIndex.fldDateEnd, value);
      }
    }

    public double PointsForWin {
      get {
        return _data.GetDouble((int)SeasonSeriesFieldIndex.fldPointsForWin);
      }
      set {
        _data.SetDouble((int)SeasonSeriesFieldIndex.fldPointsForWin, value);
      }
    }

    public double PointsForLoss {
      get {
        return _data.GetDouble((int)SeasonSeriesFieldIndex.fldPointsForLoss);
      }
      set {
        _data.SetDouble((int)SeasonSeriesFieldIndex.fldPointsForLoss, value);
      }
    }

    public double PointsForDraw {
      get {
        return _data.GetDouble((int)SeasonSeriesFieldIndex.fldPointsForDraw);
      }
      set {
        _data.SetDouble((int)SeasonSeriesFieldIndex.fldPointsForDraw, value);
      }
    }

    public double PointsForTie {
      get {
        return _data.GetDouble((int)SeasonSeriesFieldIndex.fldPointsForTie);
      }
      set {
        _data.SetDouble((int)SeasonSeriesFieldIndex.fldPointsForTie, value);
      }
    }

    public double PointsForBye {
      get {
        return _data.GetDouble((int)SeasonSeriesFieldIndex.fldPointsForBye);
      }
      set {
        _data.SetDouble((int)SeasonSeriesFieldIndex.fldPointsForBye, value);
      }
    }

    public bool Active {
      get {
        return _data.GetBoolean((int)SeasonSeriesFieldIndex.fldActiveFlag);
      }
      set {
        _data.SetBoolean((int)SeasonSeriesFieldIndex.fldActiveFlag, value);
      }
    }

    public bool UsesBonusPoints {
      get {
        return _data.GetBoolean((int)SeasonSeriesFieldIndex.fldUsesBonusPoints);
      }
      set {
        _data.SetBoolean((int)SeasonSeriesFieldIndex.fldUsesBonusPoints, value);
      }
    }

    public bool Default {
      get {
        return _data.GetBoolean((int)SeasonSeriesFieldIndex.fldDefault);
      }
      set {
        _data.SetBoolean((int)SeasonSeriesFieldIndex.fldDefault, value);
      }
    }

    public int ReferralsPerInning_Cricket {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldReferralsPerInning_Cricket);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldReferralsPerInning_Cricket, value);
      }
    }

    public byte[] PowerPlayIds_Cricket {
      get {
        // The getter splits the stored string on '~' and drops empty pieces. An empty field
        // therefore reads as an empty array, and "3~~5" reads as {3, 5}. Each piece is parsed with
        // the invariant culture, so a piece that is not a number, or is above 255, throws. The
        // setter writes {1, 2} as "1~2" and an empty array as "", which reads back as an empty
        // array.
        return Array.ConvertAll(_data.GetString((int)SeasonSeriesFieldIndex.fldPowerPlayIds_Cricket).Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => {
          return Byte.Parse(s, CultureInfo.InvariantCulture);
        });
      }
      set {
        _data.SetString((int)SeasonSeriesFieldIndex.fldPowerPlayIds_Cricket, String.Join("~", Array.ConvertAll(value, v => {
          return v.ToString(CultureInfo.InvariantCulture);
        })));
      }
    }

    /// <summary>
    /// Uses the same '~' format as PowerPlayIds_Cricket but parses each piece as Int16, so "-1" is
    /// accepted and anything outside -32768..32767 throws.
    /// </summary>
    public short[] PowerPlayStartOvers_Cricket {
      get {
        return Array.ConvertAll(_data.GetString((int)SeasonSeriesFieldIndex.fldPowerPlayStartOvers_Cricket).Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => {
          return Int16.Parse(s, CultureInfo.InvariantCulture);
        });
      }
      set {
        _data.SetString((int)SeasonSeriesFieldIndex.fldPowerPlayStartOvers_Cricket, String.Join("~", Array.ConvertAll(value, v => {
          return v.ToString(CultureInfo.InvariantCulture);
        })));
      }
    }

    /// <summary>
    /// Each power-play list has its own column, and nothing in this class keeps the lengths of the
    /// lists equal. Callers that pair start overs, end overs and fielder counts by position must
    /// keep them in step.
    /// </summary>
    public short[] PowerPlayEndOvers_Cricket {
      get {
        return Array.ConvertAll(_data.GetString((int)SeasonSeriesFieldIndex.fldPowerPlayEndOvers_Cricket).Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => {
          return Int16.Parse(s, CultureInfo.InvariantCulture);
        });
      }
      set {
        _data.SetString((int)SeasonSeriesFieldIndex.fldPowerPlayEndOvers_Cricket, String.Join("~", Array.ConvertAll(value, v => {
          return v.ToString(CultureInfo.InvariantCulture);
        })));
      }
    }

    /// <summary>
    /// Uses the same '~'-separated byte format as PowerPlayIds_Cricket.
    /// </summary>
    public byte[] PowerPlayOutfieldMaxFielderCounts_Cricket {
      get {
        return Array.ConvertAll(_data.GetString((int)SeasonSeriesFieldIndex.fldPowerPlayOutfieldMaxFielderCounts_Cricket).Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries), s => {
          return Byte.Parse(s, CultureInfo.InvariantCulture);
        });
      }
      set {
        _data.SetString((int)SeasonSeriesFieldIndex.fldPowerPlayOutfieldMaxFielderCounts_Cricket, String.Join("~", Array.ConvertAll(value, v => {
          return v.ToString(CultureInfo.InvariantCulture);
        })));
      }
    }

    public int DefaultBallTypeId_Cricket {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldDefaultBallType_Cricket);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldDefaultBallType_Cricket, value);
      }
    }

    public byte BallsPerOver_Cricket {
      get {
        return _data.GetByte((int)SeasonSeriesFieldIndex.fldBallsPerOver_Cricket);
      }
      set {
        _data.SetByte((int)SeasonSeriesFieldIndex.fldBallsPerOver_Cricket, value);
      }
    }

    public int SortOrder {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldSortOrder);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldSortOrder, value);
      }
    }

    /// <summary>
    /// Hands out the slot-to-column table through Utilities.CloneFieldIndexArray rather than
    /// returning the static array itself.
    /// </summary>
    public static SeasonSeriesFieldIndex[] GetExternalIdsFieldIndexes() {
      return Utilities.CloneFieldIndexArray<SeasonSeriesFieldIndex>(_externalIdsFieldIndexes);
    }

    /// <summary>
    /// Packs the values with ExternalIdsHelper and overwrites the whole slot, so anything stored
    /// there before is replaced. The int and long overloads below do the same for numeric ids.
    /// </summary>
    public void SetExternalIdsByIndex(int index, ICollection<string> values) {
      _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
    }

    public void SetExternalIdsByIndex(int index, ICollection<int> values) {
      _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
    }

    public void SetExternalIdsByIndex(int index, ICollection<long> values) {
      _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
    }

    /// <summary>
    /// Unlike SetExternalIdsByIndex, this passes the record and the column index to the helper
    /// instead of a packed string, so the helper can work with what the slot already holds.
    /// </summary>
    public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    /// <summary>
    /// Turns all twelve slot columns into plain ints and passes them in one call. The result is a
    /// jagged array from ExternalIdsHelper.GetAllExternalIds.
    /// </summary>
    public String[][] GetAllExternalIds() {
      return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
    }

    /// <summary>
    /// Unpacks one slot's stored string into separate ids. The Int32 and Int64 variants below
    /// convert the same stored text to numbers.
    /// </summary>
    public string[] GetExternalIdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    public int[] GetExternalInt32IdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    public long[] GetExternalInt64IdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    public DateTime UpdateDateTimeUtc {
      get {
        return _data.GetDateTime((int)SeasonSeriesFieldIndex.fldUpdateDateTimeUtc);
      }
      set {
        _data.SetDateTime((int)SeasonSeriesFieldIndex.fldUpdateDateTimeUtc, value);
      }
    }

    public int UpdateLicenceNumber {
      get {
        return _data.GetInt32((int)SeasonSeriesFieldIndex.fldUpdateLicenceNumber);
      }
      set {
        _data.SetInt32((int)SeasonSeriesFieldIndex.fldUpdateLicenceNumber, value);
      }
    }

    /// <summary>
    /// Serves as the converter delegate for Utilities.ConvertAll in GetAllExternalIds.
    /// </summary>
    private static int CastFieldIndexToInt(SeasonSeriesFieldIndex index) {
      return (int)index;
    }
  }

}
