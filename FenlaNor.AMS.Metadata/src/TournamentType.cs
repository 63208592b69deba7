/*
 * Wraps one tblTournamentType row stored in a RecordData laid out by
 * TournamentTypeMetadata.Invariant. Its nine columns are exposed as typed properties, each indexed
 * by its position in that metadata's field array. Construction either starts a fresh record or
 * checks a given one through Utilities.ValidateRecordData, and Clone wraps a cloned record again
 * through Create.
 */
using FP = DalneTor.Core.FP;
using RecordData = DalneTor.Metadata.RecordData;
using RecordInvariantMetadata = DalneTor.Metadata.RecordInvariantMetadata;
using RecordMetadata = DalneTor.Metadata.RecordMetadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class TournamentType
    {
        #region constructors

        public TournamentType()
        {
            _data = new RecordData(TournamentTypeMetadata.Invariant);
        }

        public TournamentType(RecordData data)
        {
            // The record is checked against the tournament type invariant before being kept, so
            // Create and Clone go through the same check.
            Utilities.ValidateRecordData(data, TournamentTypeMetadata.Invariant);
            _data = data;
        }

        public static TournamentType Create(RecordData data)
        {
            return new TournamentType(data);
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the wrapped record itself, so callers that change it change this instance.
        /// </summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Index 0 is fldTournamentTypeId, the column that Tournament's foreign key on field 6
        /// points to.
        /// </summary>
        public int TournamentTypeId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        /// <summary>
        /// Backed by fldWildcardCutoffDays, whose metadata value is -1 rather than 0.
        /// </summary>
        public int WildcardApplicationCutoffDays
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        /// <summary>
        /// Indices 3 to 6 hold the four int colour fields in the order Color, ForeColor, Color2,
        /// ForeColor2.
        /// </summary>
        public int Color
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int ForeColor
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        public int Color2
        {
            get { return _data.GetInt32(5); }
            set { _data.SetInt32(5, value); }
        }

        public int ForeColor2
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public int IconImage
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public int SortOrder
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        #endregion

        #region other

        public TournamentType Clone()
        {
            return Create(_data.Clone());
        }

        #endregion

        #region private implementation

        private readonly RecordData _data;

        #endregion
    }
}
