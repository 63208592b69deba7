/*
 * Wraps one match-official row's RecordData and gives typed access to its match, role, official
 * and update columns at fixed positions. Twelve external-id columns are reached through a 0-11
 * index into a static table of column positions. ExternalIdsHelper packs string, Int32 or Int64
 * collections into each column's stored string and unpacks them back. The parameterless
 * constructor starts a row from MatchOfficialMetadata.Invariant, while the other validates the
 * supplied data first.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
    public sealed class MatchOfficial {

        readonly RecordData _data;

        public MatchOfficial() {
            _data = new RecordData(MatchOfficialMetadata.Invariant);
        }

        /// <summary>
        /// Keeps the caller's RecordData object itself, so changes made through either reference
        /// are visible through the other; validation happens only here.
        /// </summary>
        public MatchOfficial(RecordData data) {
            Utilities.ValidateRecordData(data, MatchOfficialMetadata.Invariant);
            _data = data;
        }

        public static MatchOfficial Create(RecordData data) {
            return new MatchOfficial(data);
        }

        public RecordData RecordData {
            get { return _data; }
        }

        /// <summary>
        /// Goes through Create, so the cloned data is validated again like any other supplied
        /// RecordData.
        /// </summary>
        public MatchOfficial Clone() {
            return Create(_data.Clone());
        }

        public int MatchId {
            get => _data.GetInt32(0);
            set => _data.SetInt32(0, value);
        }

        public int RoleId {
            get => _data.GetInt32(1);
            set => _data.SetInt32(1, value);
        }

        public int OfficialId {
            get => _data.GetInt32(2);
            set => _data.SetInt32(2, value);
        }

        /// <summary>
        /// index must be 0-11; any other value throws IndexOutOfRangeException at the array lookup
        /// before anything is written. The Set methods replace the stored string, while the Merge
        /// methods below pass the existing row to ExternalIdsHelper.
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

        /// <summary>
        /// Converts the twelve column positions to int on every call before handing them to
        /// ExternalIdsHelper together with the row.
        /// </summary>
        public string[][] GetAllExternalIds() {
            return ExternalIdsHelper.GetAllExternalIds(
                _data,
                Utilities.ConvertAll<MatchOfficialFieldIndex, int>(
                    _externalIdsFieldIndexes,
                    CastFieldIndexToInt
                )
            );
        }

        /// <summary>
        /// Hands callers the result of Utilities.CloneFieldIndexArray rather than the private
        /// static table.
        /// </summary>
        public static MatchOfficialFieldIndex[] GetExternalIdsFieldIndexes() {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        public string[] GetExternalIdsByIndex(int index) {
            return ExternalIdsHelper.UnpackExternalIds(
                _data.GetString((int)_externalIdsFieldIndexes[index])
            );
        }

        public int[] GetExternalInt32IdsByIndex(int index) {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(
                _data.GetString((int)_externalIdsFieldIndexes[index])
            );
        }

        public long[] GetExternalInt64IdsByIndex(int index) {
            return ExternalIdsHelper.UnpackExternalIdsToInt64(
                _data.GetString((int)_externalIdsFieldIndexes[index])
            );
        }

        /// <summary>
        /// Stored at position 15; nothing here converts the DateTimeKind, so the caller supplies
        /// the value as given.
        /// </summary>
        public DateTime UpdateDateTimeUtc {
            get => _data.GetDateTime(15);
            set => _data.SetDateTime(15, value);
        }

        public int UpdateLicenceNumber {
            get => _data.GetInt32(16);
            set => _data.SetInt32(16, value);
        }

        static int CastFieldIndexToInt(MatchOfficialFieldIndex index) {
            return (int)index;
        }

        /// <summary>
        /// Maps index 0-11 to the matching fldExternalIds column. Every by-index method looks up
        /// here, so this array's length of twelve bounds the valid index range.
        /// </summary>
        static readonly MatchOfficialFieldIndex[] _externalIdsFieldIndexes = new MatchOfficialFieldIndex[] {
            MatchOfficialFieldIndex.fldExternalIds0,
            MatchOfficialFieldIndex.fldExternalIds1,
            MatchOfficialFieldIndex.fldExternalIds2,
            MatchOfficialFieldIndex.fldExternalIds3,
            MatchOfficialFieldIndex.fldExternalIds4,
            MatchOfficialFieldIndex.fldExternalIds5,
            MatchOfficialFieldIndex.fldExternalIds6,
            MatchOfficialFieldIndex.fldExternalIds7,
            MatchOfficialFieldIndex.fldExternalIds8,
            MatchOfficialFieldIndex.fldExternalIds9,
            MatchOfficialFieldIndex.fldExternalIds10,
            MatchOfficialFieldIndex.fldExternalIds11,
        };
    }
}
