/*
 * Typed wrapper over one RecordData laid out by PositionMetadata.Invariant; each property reads or
 * writes one field by casting a PositionFieldIndex value to int. The wrapper holds no other state,
 * so two Position objects built on the same RecordData see each other's changes.
 */
using DalneTor.Metadata;
using System.Text;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class Position
    {
        /// <summary>
        /// Also the default for fldPositionCode in PositionMetadata, and its four characters match
        /// that field's length of 4.
        /// </summary>
        public const string UnknownPositionCode = "UNKN";

        readonly RecordData _data;

        public Position()
        {
            _data = new RecordData(PositionMetadata.Invariant);
        }

        /// <summary>
        /// The given data is checked against PositionMetadata.Invariant and then kept by reference
        /// rather than copied.
        /// </summary>
        public Position(RecordData data)
        {
            Utilities.ValidateRecordData(data, PositionMetadata.Invariant);
            _data = data;
        }

        public static Position Create(RecordData data)
        {
            return new Position(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// The copy comes from RecordData.Clone, and the clone's properties write to that new
        /// RecordData.
        /// </summary>
        public Position Clone()
        {
            return Create(_data.Clone());
        }

        public int PositionId
        {
            get { return _data.GetInt32((int)PositionFieldIndex.fldPosition); }
            set { _data.SetInt32((int)PositionFieldIndex.fldPosition, value); }
        }

        public string PositionCode
        {
            get { return _data.GetString((int)PositionFieldIndex.fldPositionCode); }
            set { _data.SetString((int)PositionFieldIndex.fldPositionCode, value); }
        }

        public string Description
        {
            get { return _data.GetString((int)PositionFieldIndex.fldDescription); }
            set { _data.SetString((int)PositionFieldIndex.fldDescription, value); }
        }

        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)PositionFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)PositionFieldIndex.fldActiveFlag, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32((int)PositionFieldIndex.fldSortOrder); }
            set { _data.SetInt32((int)PositionFieldIndex.fldSortOrder, value); }
        }

        /// <summary>
        /// fldExternalId0 and fldExternalId1 are in the metadata but have no property here, so they
        /// can be reached only through RecordData.
        /// </summary>
        public string JumperText
        {
            get { return _data.GetString((int)PositionFieldIndex.fldJumperText); }
            set { _data.SetString((int)PositionFieldIndex.fldJumperText, value); }
        }
    }
}
