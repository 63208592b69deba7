/*
 * Wraps a RecordData laid out by ClubPlayerMetadata.Invariant and exposes its seven fields as
 * typed properties that read and write at fixed positions 0 to 6. A new instance starts from fresh
 * record data. One built from existing data first validates it against the same metadata.
 */
using System;

using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    #region Class ClubPlayer

    /// <summary>ClubPlayer entity.</summary>
    public sealed class ClubPlayer
    {
        #region Public methods and properties

        /// <summary>Constructor.</summary>
        public ClubPlayer()
        {
            _data = new RecordData(ClubPlayerMetadata.Invariant);
        }

        /// <summary>Constructor.</summary>
        public ClubPlayer(RecordData data)
        {
            // The data is checked against the metadata before this instance stores it.
            data.ValidateRecordData(ClubPlayerMetadata.Invariant);
            _data = data;
        }

        /// <summary>Create an item.</summary>
        public static ClubPlayer Create(RecordData data) => new ClubPlayer(data);

        /// <summary>Record data.</summary>
        public RecordData RecordData => _data;

        /// <summary>Clone an item.</summary>
        public ClubPlayer Clone() => Create(_data.Clone());

        /// <summary>fldClub.</summary>
        public int ClubId
        {
            // These positions must follow the field order in ClubPlayerMetadata: ClubId at 0 and
            // PlayerId at 1 come first, and the update stamps at 5 and 6 come last.
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>fldPlayer.</summary>
        public int PlayerId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        /// <summary>fldJumperText.</summary>
        public string JumperText
        {
            get { return _data.GetString(2); }
            set { _data.SetString(2, value); }
        }

        /// <summary>fldDateStart.</summary>
        public DateTime DateStart
        {
            get { return _data.GetDateTime(3); }
            set { _data.SetDateTime(3, value); }
        }

        /// <summary>fldDateEnd.</summary>
        public DateTime DateEnd
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        /// <summary>fldUpdateDateTimeUtc.</summary>
        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        /// <summary>fldUpdateLicenceNumber.</summary>
        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        #endregion

        #region Private methods and properties

        // Fields.
        private readonly RecordData _data;

        #endregion

    }

    #endregion
}
