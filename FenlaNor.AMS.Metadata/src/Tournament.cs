/*
 * Wraps one tournament row held in a RecordData whose layout comes from
 * TournamentMetadata.Invariant, and gives typed get and set access to each column by its position
 * in that metadata's field array. The parameterless constructor starts from a fresh record built
 * on the invariant. The RecordData constructor, Create and Clone instead pass an existing record
 * through Utilities.ValidateRecordData before keeping it. Every property reads and writes straight
 * through to the one wrapped record, so changes here are seen by anything holding the same
 * RecordData, including the TournamentOrm extension methods that hand it to the ORM.
 */
using System;

using FP = DalneTor.Core.FP;
using RecordData = DalneTor.Metadata.RecordData;
using RecordInvariantMetadata = DalneTor.Metadata.RecordInvariantMetadata;
using RecordMetadata = DalneTor.Metadata.RecordMetadata;

namespace FenlaNor.AMS.Metadata
{
    public sealed class Tournament
    {
        #region constructors

        /// <summary>
        /// Starts from a new record built on the tournament invariant metadata, not from data read
        /// from storage.
        /// </summary>
        public Tournament()
        {
            _data = new RecordData(TournamentMetadata.Invariant);
        }

        /// <summary>
        /// The record is passed to Utilities.ValidateRecordData with the tournament invariant
        /// before it is stored, so Create, Clone and TournamentOrm.FindAll all go through this
        /// check.
        /// </summary>
        public Tournament(RecordData data)
        {
            Utilities.ValidateRecordData(data, TournamentMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Method-group form of the constructor, used as the converter in TournamentOrm.FindAll and
        /// by Clone.
        /// </summary>
        public static Tournament Create(RecordData data)
        {
            return new Tournament(data);
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the wrapped record itself, so the ORM extensions work on the same object these
        /// properties read and write.
        /// </summary>
        public RecordData RecordData { get { return _data; } }

        /// <summary>
        /// Index 0 is fldTournament, the only field TournamentOrm.SetKey and GetKey touch.
        /// </summary>
        public int TournamentId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Indices are positions in TournamentMetadata.GetFields, not the order of these
        /// properties; 2 to 5 are the dates in the order start, end, entry start, entry end.
        /// </summary>
        public DateTime DateStart
        {
            get { return _data.GetDateTime(2); }
            set { _data.SetDateTime(2, value); }
        }

        public DateTime DateEnd
        {
            get { return _data.GetDateTime(3); }
            set { _data.SetDateTime(3, value); }
        }

        public DateTime DateEntryStart
        {
            get { return _data.GetDateTime(4); }
            set { _data.SetDateTime(4, value); }
        }

        public DateTime DateEntryEnd
        {
            get { return _data.GetDateTime(5); }
            set { _data.SetDateTime(5, value); }
        }

        public int TournamentTypeId
        {
            get { return _data.GetInt32(6); }
            set { _data.SetInt32(6, value); }
        }

        public int DrawSizeId
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }

        public int SurfaceId
        {
            get { return _data.GetInt32(8); }
            set { _data.SetInt32(8, value); }
        }

        /// <summary>
        /// Name uses index 1 although it is declared after SurfaceId; reordering the field array in
        /// TournamentMetadata would shift every property without any compile error.
        /// </summary>
        public string Name
        {
            get { return _data.GetString(1); }
            set { _data.SetString(1, value); }
        }

        public string ContactName
        {
            get { return _data.GetString(10); }
            set { _data.SetString(10, value); }
        }

        public string ContactEMail
        {
            get { return _data.GetString(11); }
            set { _data.SetString(11, value); }
        }

        public string ContactTelephone
        {
            get { return _data.GetString(12); }
            set { _data.SetString(12, value); }
        }

        /// <summary>
        /// PrizeMoney uses index 9, between fldSurface and fldContactName in the field array.
        /// </summary>
        public int PrizeMoney
        {
            get { return _data.GetInt32(9); }
            set { _data.SetInt32(9, value); }
        }

        public string Url
        {
            get { return _data.GetString(13); }
            set { _data.SetString(13, value); }
        }

        /// <summary>
        /// Indices 14 and 16 are the fields TournamentMetadata.GetForeignKeys links to tblPerson.
        /// </summary>
        public int CreatedById
        {
            get { return _data.GetInt32(14); }
            set { _data.SetInt32(14, value); }
        }

        public DateTime DateCreatedUTC
        {
            get { return _data.GetDateTime(15); }
            set { _data.SetDateTime(15, value); }
        }

        public int ModifiedById
        {
            get { return _data.GetInt32(16); }
            set { _data.SetInt32(16, value); }
        }

        public DateTime DateModifiedUTC
        {
            get { return _data.GetDateTime(17); }
            set { _data.SetDateTime(17, value); }
        }

        /// <summary>
        /// Both gender flags are declared with true in the field metadata.
        /// </summary>
        public bool GenderFemales
        {
            get { return _data.GetBoolean(18); }
            set { _data.SetBoolean(18, value); }
        }

        public bool GenderMales
        {
            get { return _data.GetBoolean(19); }
            set { _data.SetBoolean(19, value); }
        }

        public string VenueName
        {
            get { return _data.GetString(20); }
            set { _data.SetString(20, value); }
        }

        public string VenueAddress
        {
            get { return _data.GetString(21); }
            set { _data.SetString(21, value); }
        }

        public string VenueLocation
        {
            get { return _data.GetString(22); }
            set { _data.SetString(22, value); }
        }

        public string VenueState
        {
            get { return _data.GetString(23); }
            set { _data.SetString(23, value); }
        }

        public int ExternalSource
        {
            get { return _data.GetInt32(24); }
            set { _data.SetInt32(24, value); }
        }

        #endregion

        #region other

        /// <summary>
        /// Wraps the result of _data.Clone() through Create, so the copy goes through the same
        /// validation as a record read by FindAll.
        /// </summary>
        public Tournament Clone()
        {
            return Create(_data.Clone());
        }

        #endregion

        #region private implementation

        /// <summary>
        /// Readonly, so a Tournament stays bound to one record for its whole life; only the values
        /// inside that record change.
        /// </summary>
        private readonly RecordData _data;

        #endregion
    }
}
