/*
 * Wraps one pool record in a RecordData built from PoolMetadata.Invariant and exposes its slots as
 * typed properties. The twelve external-id slots are reached by a position from 0 to 11 through
 * _externalIdsFieldIndexes, whose enum values, cast to int, serve as record slots.
 * ExternalIdsHelper packs collections into a slot's string, merges into it, and unpacks it as
 * strings, ints or longs. Clone wraps _data.Clone() in a new Pool through Create.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
  public sealed class Pool {
    private readonly RecordData _data;

    public Pool() {
      _data = new RecordData(PoolMetadata.Invariant);
    }

    /// <summary>
    /// Validates the given record against PoolMetadata.Invariant before storing it.
    /// </summary>
    public Pool( RecordData data ) {
      Utilities.ValidateRecordData(data, PoolMetadata.Invariant);
      _data = data;
    }

    public static Pool Create( RecordData data ) {
      return new Pool(data);
    }

    public RecordData RecordData {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data; }
    }

    public Pool Clone() {
      // Goes through Create, so the cloned record is validated like any record passed to the
      // constructor.
      return Pool.Create(_data.Clone());
    }

    public int SeasonId {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(0); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(0, value); }
    }

    public int SeriesId {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(1); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(1, value); }
    }

    public int PoolId {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(2); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(2, value); }
    }

    public string Name {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetString(3); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetString(3, value); }
    }

    /// <summary>
    /// ActiveFlag reads slot 5 and ShowInLadder reads slot 4, matching fldActiveFlag and
    /// fldShowInLadder in PoolMetadata even though the properties are declared in the other order.
    /// </summary>
    public bool ActiveFlag {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetBoolean(5); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetBoolean(5, value); }
    }

    public bool ShowInLadder {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetBoolean(4); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetBoolean(4, value); }
    }

    public int SortOrder {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(6); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(6, value); }
    }

    /// <summary>
    /// Position n in this array names the nth external-id field. The index parameters below pick an
    /// entry from it, so an index outside 0 to 11 throws IndexOutOfRangeException before the record
    /// is touched.
    /// </summary>
    private static readonly PoolFieldIndex[] _externalIdsFieldIndexes = new[] {
      PoolFieldIndex.fldExternalIds0,
      PoolFieldIndex.fldExternalIds1,
      PoolFieldIndex.fldExternalIds2,
      PoolFieldIndex.fldExternalIds3,
      PoolFieldIndex.fldExternalIds4,
      PoolFieldIndex.fldExternalIds5,
      PoolFieldIndex.fldExternalIds6,
      PoolFieldIndex.fldExternalIds7,
      PoolFieldIndex.fldExternalIds8,
      PoolFieldIndex.fldExternalIds9,
      PoolFieldIndex.fldExternalIds10,
      PoolFieldIndex.fldExternalIds11
    };

    public static PoolFieldIndex[] GetExternalIdsFieldIndexes() {
      // Returns the array through Utilities.CloneFieldIndexArray rather than handing out the
      // static instance that every Pool shares.
      return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
    }

    /// <summary>
    /// Overwrites the slot with the packed form of values. The Merge overloads instead hand the
    /// record and slot number to ExternalIdsHelper.MergeIntoExternalIdsByIndex.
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

    public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values) {
      ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
    }

    public string[][] GetAllExternalIds() {
      // Hands ExternalIdsHelper the record and all twelve slot numbers, converted in array order
      // by CastFieldIndexToInt.
      return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
    }

    public string[] GetExternalIdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    /// <summary>
    /// The three getters read the same packed string and differ only in which unpack routine turns
    /// it into strings, ints or longs.
    /// </summary>
    public int[] GetExternalInt32IdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    public long[] GetExternalInt64IdsByIndex(int index) {
      return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
    }

    /// <summary>
    /// Slots 19 and 20 follow the external-id block, which occupies slots 7 to 18 in PoolMetadata.
    /// </summary>
    public DateTime UpdateDateTimeUtc {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetDateTime(19); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetDateTime(19, value); }
    }

    public int UpdateLicenceNumber {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _data.GetInt32(20); }
      [System.Diagnostics.DebuggerStepThrough]
      set { _data.SetInt32(20, value); }
    }

    private static int CastFieldIndexToInt(PoolFieldIndex index) {
      return (int)index;
    }
  }
}
