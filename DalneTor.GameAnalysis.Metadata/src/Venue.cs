/*
 * Wraps one venue record held in a RecordData and exposes each stored field as a typed property
 * that reads and writes a fixed position in that record. Positions 0 to 23 and 60 to 61 back the
 * scalar properties, in the same order as the field list built in VenueMetadata, so a property and
 * its metadata entry have to change together. Three groups of twelve string fields hold external
 * ids for the venue and for its north and south ends. Each group is addressed through a static
 * array of VenueFieldIndex values, and ExternalIdsHelper packs id collections into a field's
 * string and unpacks them again. All values live in the wrapped record; the class itself only maps
 * property names and group slot numbers to field positions.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    using System;
    using System.Collections.Generic;
    using DalneTor.Core;
    using DalneTor.Metadata;
    
    /// <summary>
    /// Holds no data of its own besides the record reference, so every read and write goes straight
    /// to RecordData.
    /// </summary>
    public sealed class Venue
    {
        /// <summary>
        /// Assigned once by a constructor and never replaced; every property and external id method
        /// indexes into it by position.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Builds a new record from VenueMetadata.Invariant itself, so it skips the validation step
        /// that the other constructor applies to records supplied from outside.
        /// </summary>
        public Venue()
        {
            _data = new RecordData(VenueMetadata.Invariant);
        }

        /// <summary>
        /// The supplied record is checked against the venue metadata before it is stored, so a
        /// wrapper is never built around a record that failed that check.
        /// </summary>
        public Venue(RecordData data)
        {
            Utilities.ValidateRecordData(data, VenueMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Factory form of the validating constructor; Clone goes through it, so a cloned record
        /// passes the same metadata check.
        /// </summary>
        public static Venue Create(RecordData data)
        {
            return new Venue(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Wraps the result of _data.Clone() in a new Venue through Create rather than through the
        /// parameterless constructor, so the copy keeps the current values and is validated like
        /// any supplied record.
        /// </summary>
        public Venue Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Position 0 is fldVenue, the column that the export condition in VenueMetadata compares
        /// against the venue column of tblMatch.
        /// </summary>
        public int VenueId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Optional, defaults to: ""
        /// </summary>
        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        /// <summary>
        /// Optional, defaults to: ""
        /// </summary>
        public string Code
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        /// <summary>
        /// Optional, defaults to: "Nth End"
        /// </summary>
        public string NEndName
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

        /// <summary>
        /// Optional, defaults to: "Sth End"
        /// </summary>
        public string SEndName
        {
            get { return _data.GetString(4); }
            set { _data.SetString(4, value); }
        }

        /// <summary>
        /// The metadata gives this flag a default of true; of the three flags here only Default has
        /// a false default.
        /// </summary>
        public bool NorthAtLeft
        {
            get { return _data.GetBoolean(5); }
            set { _data.SetBoolean(5, value); }
        }

        /// <summary>
        /// Stored as the enum's integer value; an integer with no matching TimeZoneIds member still
        /// casts back without error and comes out as an unnamed enum value.
        /// </summary>
        public TimeZoneIds TimeZone
        {
            get { return (TimeZoneIds)_data.GetInt32(6); }
            set { _data.SetInt32(6, (int)value); }
        }

        /// <summary>
        /// Optional, defaults to: ""
        /// </summary>
        public string IanaTimeZoneName
        {
            get { return _data.GetString(7); }
            set { _data.SetString(7, value); }
        }

        /// <summary>
        /// Optional, defaults to: ""
        /// </summary>
        public string City
        {
            get { return _data.GetString(8); }
            set { _data.SetString(8, value); }
        }

        /// <summary>
        /// Optional, defaults to: ""
        /// </summary>
        public string Province
        {
            get { return _data.GetString(9); }
            set { _data.SetString(9, value); }
        }

        /// <summary>
        /// Position 10 is the field that VenueMetadata declares as a foreign key into tblCountry.
        /// </summary>
        public int CountryId
        {
            get { return _data.GetInt32(10); }
            set { _data.SetInt32(10, value); }
        }

        /// <summary>
        /// Optional, defaults to: 0
        /// </summary>
        public int Capacity
        {
            get { return _data.GetInt32(11); }
            set { _data.SetInt32(11, value); }
        }

        public double Altitude
        {
            get { return _data.GetDouble(12); }
            set { _data.SetDouble(12, value); }
        }

        public double Latitude
        {
            get { return _data.GetDouble(13); }
            set { _data.SetDouble(13, value); }
        }

        public double Longitude
        {
            get { return _data.GetDouble(14); }
            set { _data.SetDouble(14, value); }
        }

        public int Hemisphere
        {
            get { return _data.GetInt32(15); }
            set { _data.SetInt32(15, value); }
        }

        public double Orientation
        {
            get { return _data.GetDouble(16); }
            set { _data.SetDouble(16, value); }
        }

        public int FieldShape
        {
            get { return _data.GetInt32(17); }
            set { _data.SetInt32(17, value); }
        }

        public int FieldWidth
        {
            get { return _data.GetInt32(18); }
            set { _data.SetInt32(18, value); }
        }

        public int FieldLength
        {
            get { return _data.GetInt32(19); }
            set { _data.SetInt32(19, value); }
        }

        public int CuratorId
        {
            get { return _data.GetInt32(20); }
            set { _data.SetInt32(20, value); }
        }

        public bool ActiveFlag
        {
            get { return _data.GetBoolean(21); }
            set { _data.SetBoolean(21, value); }
        }

        /// <summary>
        /// Optional, defaults to: 0
        /// </summary>
        public int SortOrder
        {
            get { return _data.GetInt32(22); }
            set { _data.SetInt32(22, value); }
        }

        /// <summary>
        /// Optional, defaults to: false
        /// </summary>
        public bool Default
        {
            get { return _data.GetBoolean(23); }
            set { _data.SetBoolean(23, value); }
        }

        /// <summary>
        /// Returns whatever Utilities.CloneFieldIndexArray produces from the static array, rather
        /// than the static array itself, listing the twelve field indexes of the general group in
        /// slot order.
        /// </summary>
        public static VenueFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        /// <summary>
        /// index is a slot number from 0 to 11 in the group, not a field position; any other value
        /// throws IndexOutOfRangeException at the array lookup before the record is touched. The
        /// packed string replaces the slot's current value.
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
        /// Unlike the Set overloads, this passes the record itself and the field position to
        /// ExternalIdsHelper, which decides how the new values combine with what the slot already
        /// holds.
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
        /// Each enum entry is turned into an int field position through CastFieldIndexToInt, and
        /// ExternalIdsHelper builds the jagged result from those twelve positions in slot order.
        /// </summary>
        public string[][] GetAllExternalIds()
        {
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// The Int32 and Int64 variants below read the same packed string from the same slot and
        /// differ only in which unpack routine parses it.
        /// </summary>
        public string[] GetExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public int[] GetExternalInt32IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        public long[] GetExternalInt64IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index]));
        }

        /// <summary>
        /// Same pattern as the general group, applied to the twelve north end slots listed in
        /// _nEndExternalIdsFieldIndexes.
        /// </summary>
        public static VenueFieldIndex[] GetNEndExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_nEndExternalIdsFieldIndexes);
        }

        public void SetNEndExternalIdsByIndex(int index, ICollection<string> values)
        {
            _data.SetString((int)_nEndExternalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetNEndExternalIdsByIndex(int index, ICollection<int> values)
        {
            _data.SetString((int)_nEndExternalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void MergeIntoNEndExternalIdsByIndex(int index, ICollection<string> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_nEndExternalIdsFieldIndexes[index], values);
        }

        public void MergeIntoNEndExternalIdsByIndex(int index, ICollection<int> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_nEndExternalIdsFieldIndexes[index], values);
        }

        public string[][] GetAllNEndExternalIds()
        {
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_nEndExternalIdsFieldIndexes, CastFieldIndexToInt));
        }

        public string[] GetNEndExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_nEndExternalIdsFieldIndexes[index]));
        }

        public int[] GetNEndExternalInt32IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_nEndExternalIdsFieldIndexes[index]));
        }

        /// <summary>
        /// South end counterpart; its slots come from _sEndExternalIdsFieldIndexes, so using the
        /// wrong array here would write ids into the other end's fields.
        /// </summary>
        public static VenueFieldIndex[] GetSEndExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_sEndExternalIdsFieldIndexes);
        }

        public void SetSEndExternalIdsByIndex(int index, ICollection<string> values)
        {
            _data.SetString((int)_sEndExternalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void SetSEndExternalIdsByIndex(int index, ICollection<int> values)
        {
            _data.SetString((int)_sEndExternalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values));
        }

        public void MergeIntoSEndExternalIdsByIndex(int index, ICollection<string> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_sEndExternalIdsFieldIndexes[index], values);
        }

        public void MergeIntoSEndExternalIdsByIndex(int index, ICollection<int> values)
        {
            ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int)_sEndExternalIdsFieldIndexes[index], values);
        }

        public string[][] GetAllSEndExternalIds()
        {
            return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_sEndExternalIdsFieldIndexes, CastFieldIndexToInt));
        }

        public string[] GetSEndExternalIdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_sEndExternalIdsFieldIndexes[index]));
        }

        public int[] GetSEndExternalInt32IdsByIndex(int index)
        {
            return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_sEndExternalIdsFieldIndexes[index]));
        }

        /// <summary>
        /// Position 60 follows the thirty-six external id fields at positions 24 to 59, matching
        /// the metadata list where fldUpdateDateTimeUtc comes right after fldSEndExternalIds11.
        /// </summary>
        public System.DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime(60); }
            set { _data.SetDateTime(60, value); }
        }

        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32(61); }
            set { _data.SetInt32(61, value); }
        }

        /// <summary>
        /// Maps slot numbers to fields for the general group: the index arguments of the public
        /// methods select entries here, so slot 0 reaches fldExternalIds0 and slot 11 reaches
        /// fldExternalIds11.
        /// </summary>
        private static readonly VenueFieldIndex[] _externalIdsFieldIndexes = new[] {
            VenueFieldIndex.fldExternalIds0,
            VenueFieldIndex.fldExternalIds1,
            VenueFieldIndex.fldExternalIds2,
            VenueFieldIndex.fldExternalIds3,
            VenueFieldIndex.fldExternalIds4,
            VenueFieldIndex.fldExternalIds5,
            VenueFieldIndex.fldExternalIds6,
            VenueFieldIndex.fldExternalIds7,
            VenueFieldIndex.fldExternalIds8,
            VenueFieldIndex.fldExternalIds9,
            VenueFieldIndex.fldExternalIds10,
            VenueFieldIndex.fldExternalIds11
        };

        /// <summary>
        /// North end slot map used by the NEnd methods; same slot numbering, 0 to 11.
        /// </summary>
        private static readonly VenueFieldIndex[] _nEndExternalIdsFieldIndexes = new[] {
            VenueFieldIndex.fldNEndExternalIds0,
            VenueFieldIndex.fldNEndExternalIds1,
            VenueFieldIndex.fldNEndExternalIds2,
            VenueFieldIndex.fldNEndExternalIds3,
            VenueFieldIndex.fldNEndExternalIds4,
            VenueFieldIndex.fldNEndExternalIds5,
            VenueFieldIndex.fldNEndExternalIds6,
            VenueFieldIndex.fldNEndExternalIds7,
            VenueFieldIndex.fldNEndExternalIds8,
            VenueFieldIndex.fldNEndExternalIds9,
            VenueFieldIndex.fldNEndExternalIds10,
            VenueFieldIndex.fldNEndExternalIds11
        };

        /// <summary>
        /// South end slot map used by the SEnd methods; same slot numbering, 0 to 11.
        /// </summary>
        private static readonly VenueFieldIndex[] _sEndExternalIdsFieldIndexes = new[] {
            VenueFieldIndex.fldSEndExternalIds0,
            VenueFieldIndex.fldSEndExternalIds1,
            VenueFieldIndex.fldSEndExternalIds2,
            VenueFieldIndex.fldSEndExternalIds3,
            VenueFieldIndex.fldSEndExternalIds4,
            VenueFieldIndex.fldSEndExternalIds5,
            VenueFieldIndex.fldSEndExternalIds6,
            VenueFieldIndex.fldSEndExternalIds7,
            VenueFieldIndex.fldSEndExternalIds8,
            VenueFieldIndex.fldSEndExternalIds9,
            VenueFieldIndex.fldSEndExternalIds10,
            VenueFieldIndex.fldSEndExternalIds11
        };

        /// <summary>
        /// Named method passed to Utilities.ConvertAll so that each enum member becomes the integer
        /// field position the record accessors take.
        /// </summary>
        private static int CastFieldIndexToInt(VenueFieldIndex index)
        {
            return (int)index;
        }
    }
}
