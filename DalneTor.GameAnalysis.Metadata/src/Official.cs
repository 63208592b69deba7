/*
 * Wraps one RecordData row described by OfficialMetadata.Invariant and exposes its columns as
 * typed properties read and written by fixed field position. Per-level flags are bit masks in two
 * integer fields, and twelve external-id slots each hold a packed string that ExternalIdsHelper
 * converts to and from collections. Static helpers map an index to an OfficialLevel, a level to
 * its text, and a name plus country code to display form.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using DalneTor.Metadata;
    using DalneTor.Utilities;
    using System;
    using System.Collections.Generic;

    public sealed class Official
    {
        private readonly RecordData _data;

        /// <summary>
        /// Starts a new record from the invariant metadata; what its fields hold at first is up to
        /// RecordData.
        /// </summary>
        public Official()
        {
            _data = new RecordData(OfficialMetadata.Invariant);
        }

        /// <summary>
        /// Validates the supplied record before keeping it; the instance then wraps that same
        /// object, so edits are shared with every other holder of it.
        /// </summary>
        public Official(RecordData data)
        {
            Utilities.ValidateRecordData(data, OfficialMetadata.Invariant);
            _data = data;
        }

        public static Official Create(RecordData data)
        {
            return new Official(data);
        }

        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// The clone is wrapped through Create, so it passes the same validation as any supplied
        /// record.
        /// </summary>
        public Official Clone()
        {
            return Create(_data.Clone());
        }

        // Accessor properties.
        public Int32 OfficialId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public String Surname { get { return _data.GetString(2); } set { _data.SetString(2, value); } }
        public String Initials { get { return _data.GetString(1); } set { _data.SetString(1, value); } }
        public String OtherNames { get { return _data.GetString(3); } set { _data.SetString(3, value); } }
        public PlayerNameFormat NameFormat { get { return (PlayerNameFormat)_data.GetInt32(4); } set { _data.SetInt32(4, (int)value); } }
        public Boolean ActiveFlag { get { return _data.GetBoolean(7); } set { _data.SetBoolean(7, value); } }
        public Int32 OfficialNumber { get { return _data.GetInt32(8); } set { _data.SetInt32(8, value); } }
        public Int32 Country { get { return _data.GetInt32(9); } set { _data.SetInt32(9, value); } }
        public Int32 MaxHeartRateBpm { get { return _data.GetInt32(5); } set { _data.SetInt32(5, value); } }
        public Int32 MaxSprintSpeedCps { get { return _data.GetInt32(6); } set { _data.SetInt32(6, value); } }

        public static String GetOfficialLevelDescription(OfficialLevel level)
        {
            switch (level)
            {
                case OfficialLevel.Level1: 	return "Referee";
                case OfficialLevel.Level2: 	return "Assistant";
                case OfficialLevel.Level3: 	return "Video Referee";
                case OfficialLevel.Level4: 	return "Match Referee";
                default: throw new ArgumentOutOfRangeException("level", "Unexpected official level = " + level);
            }
        }

        /// <summary>
        /// Maps a zero-based position to a level: 0 to 3 give Level1 to Level4, and anything else,
        /// negatives included, throws ArgumentOutOfRangeException.
        /// </summary>
        public static OfficialLevel GetOfficialLevelByIndex(Int32 index)
        {
            switch (index)
            {
                case 0: 	return OfficialLevel.Level1;
                case 1: 	return OfficialLevel.Level2;
                case 2: 	return OfficialLevel.Level3;
                case 3: 	return OfficialLevel.Level4;
                default: throw new ArgumentOutOfRangeException("index", String.Format("Unexpected official level index = {0}", index));
            }
        }

        public void SetIsActiveByLevel(OfficialLevel level, Boolean value)
        {
            SetLevelMask(OfficialFieldIndex.fldIsActiveByLevelMask, level, value);
        }

        public Boolean GetIsActiveByLevel(OfficialLevel level)
        {
            return GetLevelMask(OfficialFieldIndex.fldIsActiveByLevelMask, level);
        }

        public void SetIsOfficialByLevel(OfficialLevel level, Boolean value)
        {
            SetLevelMask(OfficialFieldIndex.fldIsOfficialByLevelMask, level, value);
        }

        public Boolean GetIsOfficialByLevel(OfficialLevel level)
        {
            return GetLevelMask(OfficialFieldIndex.fldIsOfficialByLevelMask, level);
        }

        /// <summary>
        /// Reads the whole mask, sets or clears the level's bits and writes it back, leaving other
        /// bits untouched; with a level of 2, a mask of 5 becomes 7 when set and stays 5 when
        /// cleared.
        /// </summary>
        private void SetLevelMask(OfficialFieldIndex fieldIndex, OfficialLevel level, Boolean value)
        {
            var mask = _data.GetInt32((Int32)fieldIndex);
            if (value)
                mask |= (int)level;
            else
                mask &= ~(int)level;
            _data.SetInt32((Int32)fieldIndex, mask);
        }

        /// <summary>
        /// True only when every bit of the level is set, so a level with value 3 needs both bits 1
        /// and 2 present.
        /// </summary>
        private Boolean GetLevelMask(OfficialFieldIndex fieldIndex, OfficialLevel level)
        {
            return (_data.GetInt32((Int32)fieldIndex) & (int)level) == (int)level;
        }

        /// <summary>
        /// Built on each read by AlvoTix.FormatPlayerName from the id, surname, other names,
        /// initials and name format, with ", " as separator.
        /// </summary>
        public String FullName { get { return AlvoTix.FormatPlayerName(OfficialId, Surname, OtherNames, Initials, NameFormat, ", "); } }

        /// <summary>
        /// A null or empty code returns the name unchanged; otherwise the code is appended in
        /// brackets, so "X" and "ABC" give "X (ABC)".
        /// </summary>
        public static String FormatFullNamePlusCountry(String fullName, String countryCode)
        {
            if (String.IsNullOrEmpty(countryCode))
                return fullName;
            return fullName + " (" + countryCode + ")";
        }

        /// <summary>
        /// Maps slot numbers 0 to 11 to their record fields; every by-index method below indexes
        /// this array directly, so an index outside 0 to 11 throws IndexOutOfRangeException before
        /// the record is touched.
        /// </summary>
        private static readonly OfficialFieldIndex[] _externalIdsFieldIndexes = 
        {
            OfficialFieldIndex.fldExternalIds0,
            OfficialFieldIndex.fldExternalIds1,
            OfficialFieldIndex.fldExternalIds2,
            OfficialFieldIndex.fldExternalIds3,
            OfficialFieldIndex.fldExternalIds4,
            OfficialFieldIndex.fldExternalIds5,
            OfficialFieldIndex.fldExternalIds6,
            OfficialFieldIndex.fldExternalIds7,
            OfficialFieldIndex.fldExternalIds8,
            OfficialFieldIndex.fldExternalIds9,
            OfficialFieldIndex.fldExternalIds10,
            OfficialFieldIndex.fldExternalIds11
        };

        public static OfficialFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        public void SetExternalIdsByIndex(Int32 index, ICollection<String> values)
        {
            // Replaces the slot's whole contents with the values packed into one string; the Int32
            // and Int64 overloads do the same for numeric ids.
            _data.SetString((Int32)(_externalIdsFieldIndexes[index]), ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetExternalIdsByIndex(Int32 index, ICollection<Int32> values)
        {
            _data.SetString((Int32)(_externalIdsFieldIndexes[index]), ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetExternalIdsByIndex(Int32 index, ICollection<Int64> values)
        {
            _data.SetString((Int32)(_externalIdsFieldIndexes[index]), ExternalIdsHelper.PackExternalIds(values));
        }

        public void MergeIntoExternalIdsByIndex(Int32 index, ICollection<String> values)
        {
            // Unlike the setters, passes the record itself and the slot's field number to
            // ExternalIdsHelper instead of writing a packed string here.
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32)(_externalIdsFieldIndexes[index]), values);
        }

        public void MergeIntoExternalIdsByIndex(Int32 index, ICollection<Int32> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32)(_externalIdsFieldIndexes[index]), values);
        }

        public void MergeIntoExternalIdsByIndex(Int32 index, ICollection<Int64> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (Int32)(_externalIdsFieldIndexes[index]), values);
        }
        
        public String[][] GetAllExternalIds()
        {
            // Converts the twelve enum field indexes to plain integers through CastFieldIndexToInt
            // before handing them, with the record, to the helper.
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
        }
        	
		public String[] GetExternalIdsByIndex(Int32 index)
		{
		    // Unpacks the slot's stored string; the two methods below unpack the same string into
		    // Int32 or Int64 ids instead.
		    return ExternalIdsHelper.UnpackExternalIds(_data.GetString((Int32)(_externalIdsFieldIndexes[index])));
		}

		public Int32[] GetExternalInt32IdsByIndex(Int32 index)
		{
		    return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((Int32)(_externalIdsFieldIndexes[index])));
		}

		public Int64[] GetExternalInt64IdsByIndex(Int32 index)
		{
		    return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((Int32)(_externalIdsFieldIndexes[index])));
		}
		
        
        public DateTime UpdateDateTimeUtc { get { return _data.GetDateTime(24); } set { _data.SetDateTime(24, value); } }
        public Int32 UpdateLicenceNumber { get { return _data.GetInt32(25); } set { _data.SetInt32(25, value); } }
        
        private static int CastFieldIndexToInt(OfficialFieldIndex index) { return (int)index; }
	}
}
