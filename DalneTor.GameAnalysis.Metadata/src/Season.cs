/*
 * Season gives typed access to one season record held in a RecordData built from
 * SeasonMetadata.Invariant. Each property reads or writes one field of that shared record, chosen
 * by its SeasonFieldIndex. The class keeps no state of its own apart from the record. External ids
 * are kept in twelve string slots: they are packed into a string on write and unpacked to string,
 * int or long arrays on read, all through ExternalIdsHelper.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class Season
    {
        private readonly RecordData _data;

        public Season()
        {
            _data = new RecordData(SeasonMetadata.Invariant);
        }

        /// <summary>
        /// Checks the supplied record against the season metadata with Utilities.ValidateRecordData
        /// before keeping it, so a record shaped for another type is not wrapped silently.
        /// </summary>
        public Season(RecordData data)
        {
            Utilities.ValidateRecordData(data, SeasonMetadata.Invariant);
            _data = data;
        }

        public static Season Create(RecordData data)
        {
            return new Season(data);
        }

        /// <summary>
        /// Returns the wrapped instance itself, so writes made through this reference show up in
        /// this Season's properties.
        /// </summary>
        public RecordData RecordData
        { get { return _data; } }

        /// <summary>
        /// Clones the record and wraps the result through Create, so the copy goes through the same
        /// validation as the constructor.
        /// </summary>
        public Season Clone()
        {
            return Create(_data.Clone());
        }

        public int SeasonId
        {
            get { return _data.GetInt32((int)SeasonFieldIndex.fldSeason); }
            set { _data.SetInt32((int)SeasonFieldIndex.fldSeason, value); }
        }
        public string Name
        {
            get { return _data.GetString((int)SeasonFieldIndex.fldName); }
            set { _data.SetString((int)SeasonFieldIndex.fldName, value); }
        }
        public int SortOrder
        {
            get { return _data.GetInt32((int)SeasonFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)SeasonFieldIndex.fldSortOrder, value); }
        }
        public bool Default
        {
            get { return _data.GetBoolean((int)SeasonFieldIndex.fldDefault); }
            set { _data.SetBoolean((int)SeasonFieldIndex.fldDefault, value); }
        }
        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)SeasonFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)SeasonFieldIndex.fldActiveFlag, value); }
        }
        public DateTime DateStart
        {
            get { return _data.GetDateTime((int)SeasonFieldIndex.fldDateStart); }
            set { _data.SetDateTime((int)SeasonFieldIndex.fldDateStart, value); }
        }
        public DateTime DateEnd
        {
            get { return _data.GetDateTime((int)SeasonFieldIndex.fldDateEnd); }
            set { _data.SetDateTime((int)SeasonFieldIndex.fldDateEnd, value); }
        }
        public int Hemisphere
        {
            get { return _data.GetInt32((int)SeasonFieldIndex.fldHemisphere); }
            set { _data.SetInt32((int)SeasonFieldIndex.fldHemisphere, value); }
        }

        /// <summary>
        /// Maps slot numbers 0 to 11 to field indexes, so slot 3 addresses fldExternalIds3. Any
        /// index outside 0 to 11 makes the ByIndex methods throw IndexOutOfRangeException when they
        /// look up the array.
        /// </summary>
        private static readonly SeasonFieldIndex[] _externalIdsFieldIndexes =
        {
            SeasonFieldIndex.fldExternalIds0,
            SeasonFieldIndex.fldExternalIds1,
            SeasonFieldIndex.fldExternalIds2,
            SeasonFieldIndex.fldExternalIds3,
            SeasonFieldIndex.fldExternalIds4,
            SeasonFieldIndex.fldExternalIds5,
            SeasonFieldIndex.fldExternalIds6,
            SeasonFieldIndex.fldExternalIds7,
            SeasonFieldIndex.fldExternalIds8,
            SeasonFieldIndex.fldExternalIds9,
            SeasonFieldIndex.fldExternalIds10,
            SeasonFieldIndex.fldExternalIds11,
        };
        /// <summary>
        /// Hands out the table through Utilities.CloneFieldIndexArray rather than returning the
        /// static field directly.
        /// </summary>
        public static SeasonFieldIndex[] GetExternalIdsFieldIndexes()
        {
            return Utilities.CloneFieldIndexArray(_externalIdsFieldIndexes);
        }

        /// <summary>
        /// Overwrites the whole slot with the packed form of the values, whatever the slot held
        /// before.
        /// </summary>
        public void SetExternalIdsByIndex(int index, ICollection<string> values)
        { _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values)); }
        public void SetExternalIdsByIndex(int index, ICollection<int> values)
        { _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values)); }
        public void SetExternalIdsByIndex(int index, ICollection<long> values)
        { _data.SetString((int)_externalIdsFieldIndexes[index], ExternalIdsHelper.PackExternalIds(values)); }

        /// <summary>
        /// These overloads do not assign a packed string here; they pass the record and the slot's
        /// integer field number to ExternalIdsHelper to merge the values.
        /// </summary>
        public void MergeIntoExternalIdsByIndex(int index, ICollection<string> values)
        { ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int) _externalIdsFieldIndexes[index], values); }
        public void MergeIntoExternalIdsByIndex(int index, ICollection<int> values)
        { ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int) _externalIdsFieldIndexes[index], values); }
        public void MergeIntoExternalIdsByIndex(int index, ICollection<long> values)
        { ExternalIdsHelper.MergeIntoExternalIdsByIndex(_data, (int) _externalIdsFieldIndexes[index], values); }

        /// <summary>
        /// Converts the twelve slot indexes to ints with CastFieldIndexToInt, then lets the helper
        /// read them all from the record.
        /// </summary>
        public string[][] GetAllExternalIds()
        { return ExternalIdsHelper.GetAllExternalIds(_data, Utilities.ConvertAll(_externalIdsFieldIndexes, CastFieldIndexToInt)); }

        /// <summary>
        /// Each getter reads the slot's raw string and unpacks it with the helper matching its
        /// return type.
        /// </summary>
        public string[] GetExternalIdsByIndex(int index)
        { return ExternalIdsHelper.UnpackExternalIds(_data.GetString((int)_externalIdsFieldIndexes[index])); }
        public int[] GetExternalInt32IdsByIndex(int index)
        { return ExternalIdsHelper.UnpackExternalIdsToInt32(_data.GetString((int)_externalIdsFieldIndexes[index])); }
        public long[] GetExternalInt64IdsByIndex(int index)
        { return ExternalIdsHelper.UnpackExternalIdsToInt64(_data.GetString((int)_externalIdsFieldIndexes[index])); }

        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime((int)SeasonFieldIndex.fldUpdateDateTimeUtc); }
            set { _data.SetDateTime((int)SeasonFieldIndex.fldUpdateDateTimeUtc, value); }
        }
        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32((int)SeasonFieldIndex.fldUpdateLicenceNumber); }
            set { _data.SetInt32((int)SeasonFieldIndex.fldUpdateLicenceNumber, value); }
        }

        /// <summary>
        /// A named method is used so it can be passed as the converter to Utilities.ConvertAll in
        /// GetAllExternalIds.
        /// </summary>
        private static int CastFieldIndexToInt(SeasonFieldIndex index)
        {
            return (int)index;
        }
    }
}
