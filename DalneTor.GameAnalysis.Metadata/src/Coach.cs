/*
 * Wraps a single RecordData built against CoachMetadata.Invariant and exposes it through typed
 * properties that read and write fields by fixed position. The positions are the ones in
 * CoachMetadata's field list: 0 to 16 for identity, name and record text, 17 to 28 for twelve
 * external-id slots, and 29 and 30 for update stamps. All state lives in _data, and RecordData
 * exposes that same object. External-id slots are chosen by a slot number from 0 to 11, which maps
 * through _externalIdsFieldIndexes to a field position. The values are packed into and unpacked
 * from one string field by ExternalIdsHelper.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using System.Text;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class Coach
    {
        private readonly RecordData _data;

        /// <summary>
        /// Slot number to field mapping for the external-id methods. An index outside 0 to 11
        /// throws IndexOutOfRangeException before the record is touched.
        /// </summary>
        static readonly CoachFieldIndex[] _externalIdsFieldIndexes = new[]
        {
            CoachFieldIndex.fldExternalIds0, CoachFieldIndex.fldExternalIds1, CoachFieldIndex.fldExternalIds2, CoachFieldIndex.fldExternalIds3, CoachFieldIndex.fldExternalIds4, CoachFieldIndex.fldExternalIds5,
            CoachFieldIndex.fldExternalIds6, CoachFieldIndex.fldExternalIds7, CoachFieldIndex.fldExternalIds8, CoachFieldIndex.fldExternalIds9, CoachFieldIndex.fldExternalIds10, CoachFieldIndex.fldExternalIds11,
        };

        /// <summary>
        /// Both constructors bind the record to the same invariant metadata, so the field positions
        /// used below always refer to the tblCoach layout.
        /// </summary>
        public Coach() { _data = new RecordData(CoachMetadata.Invariant); }
        public Coach(RecordData data)
        {
            // Validation runs before assignment, so a record that fails it is never stored in
            // _data.
            Utilities.ValidateRecordData(data, CoachMetadata.Invariant);
            _data = data;
        }

        public static Coach Create(RecordData data) { return new Coach(data); }
        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Goes through Create rather than the constructor directly, so the cloned data passes the
        /// same validation as any supplied record.
        /// </summary>
        public Coach Clone() { return Create(_data.Clone()); }

        /// <summary>
        /// Each number is the field's position in CoachMetadata.GetInvariantFieldMetadata. If that
        /// list is reordered, these getters and setters silently read and write the wrong fields.
        /// </summary>
        public int CoachId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public string Surname { get { return _data.GetString(1); } set { _data.SetString(1, value); } }
        public string OtherNames { get { return _data.GetString(2); } set { _data.SetString(2, value); } }
        public string Initials { get { return _data.GetString(3); } set { _data.SetString(3, value); } }
        /// <summary>
        /// Stored as a plain int. The cast is unchecked, so a stored value with no matching
        /// PlayerNameFormat member still comes back as that number.
        /// </summary>
        public PlayerNameFormat NameFormat { get { return (PlayerNameFormat)_data.GetInt32(4); } set { _data.SetInt32(4, (int)value); } }
        public bool ActiveFlag { get { return _data.GetBoolean(5); } set { _data.SetBoolean(5, value); } }
        public DateTime DOB { get { return _data.GetDateTime(6); } set { _data.SetDateTime(6, value); } }
        public int ClubId { get { return _data.GetInt32(7); } set { _data.SetInt32(7, value); } }
        public string DebutNote { get { return _data.GetString(8); } set { _data.SetString(8, value); } }
        public string PlayingRecord { get { return _data.GetString(9); } set { _data.SetString(9, value); } }
        public string RepPlayingRecord { get { return _data.GetString(10); } set { _data.SetString(10, value); } }
        public string CoachingRecord { get { return _data.GetString(11); } set { _data.SetString(11, value); } }
        public string RepCoachingRecord { get { return _data.GetString(12); } set { _data.SetString(12, value); } }
        public string FinalsRecord { get { return _data.GetString(13); } set { _data.SetString(13, value); } }
        public string RunnersUpRecord { get { return _data.GetString(14); } set { _data.SetString(14, value); } }
        public string GFRecord { get { return _data.GetString(15); } set { _data.SetString(15, value); } }
        public string OtherCoachingRecord { get { return _data.GetString(16); } set { _data.SetString(16, value); } }

        /// <summary>
        /// Computed on every read from the id and three name fields plus the format, with ", " as
        /// separator. It has no setter and nothing is stored.
        /// </summary>
        public string FullName { get { return AlvoTix.FormatPlayerName(CoachId, Surname, OtherNames, Initials, NameFormat, ", "); } }

        /// <summary>
        /// Hands the static mapping to Utilities.CloneFieldIndexArray instead of returning the
        /// field itself.
        /// </summary>
        public static CoachFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        /// <summary>
        /// Overwrites the whole slot with the packed form of the values. The three overloads differ
        /// only in element type.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<string> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetExternalIdsByIndex(int index, ICollection<int> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetExternalIdsByIndex(int index, ICollection<long> values)
        {
            _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        /// <summary>
        /// Unlike SetExternalIdsByIndex, this passes the record and field position to the helper,
        /// which combines the values with what the slot already holds.
        /// </summary>
        public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_externalIdsFieldIndexes[index], values);
        }

        /// <summary>
        /// Converts all twelve slot enums to int positions with CastFieldIndexToInt, so the helper
        /// reads every slot in slot order.
        /// </summary>
        public string[][] GetAllExternalIds()
        {
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
        }

        public string[] GetExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        /// <summary>
        /// Same slot lookup as GetExternalIdsByIndex, but unpacked to int. The Int64 variant below
        /// differs only in the target type.
        /// </summary>
        public int[] GetExternalInt32IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public long[] GetExternalInt64IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        static int CastFieldIndexToInt(CoachFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Positions 29 and 30 follow the twelve external-id fields, 17 to 28, in the metadata
        /// list.
        /// </summary>
        public DateTime UpdateDateTimeUtc { get { return _data.GetDateTime(29); } set { _data.SetDateTime(29, value); } }
        public int UpdateLicenceNumber { get { return _data.GetInt32(30); } set { _data.SetInt32(30, value); } }
    }
}
