using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Represents a person taking part in game analysis.
    /// </summary>
    public sealed class GAPerson
    {
        /// <summary>
        /// All properties read and write through this record; RecordData exposes the same instance,
        /// so changes made through either one are shared.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Initializes a new instance of the <see cref="GAPerson"/> class.
        /// </summary>
        public GAPerson()
        {
            // Starts from the invariant metadata for this table, so the fields hold their declared
            // defaults.
            _data = new RecordData(GAPersonMetadata.Invariant);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GAPerson"/> class.
        /// </summary>
        /// <param name="data">The record data.</param>
        public GAPerson(RecordData data)
        {
            // Rejects data that does not match this table's metadata before it is held.
            Utilities.ValidateRecordData(data, GAPersonMetadata.Invariant);

            _data = data;
        }

        /// <summary>
        /// Creates the specified data.
        /// </summary>
        /// <param name="data">The record data.</param>
        /// <returns>A newly created object containing the specified data.</returns>
        public static GAPerson Create(RecordData data)
        {
            return new GAPerson(data);
        }

        /// <summary>
        /// Gets a reference to the underlying record data.
        /// </summary>
        /// <value>The record data.</value>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Creates a clone of the record data.
        /// </summary>
        /// <returns>A cloned copy.</returns>
        public GAPerson Clone()
        {
            // The record data is cloned, so changes to the copy do not reach this instance.
            return GAPerson.Create(_data.Clone());
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int GAPersonId
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldGAPerson); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldGAPerson, value); }
        }

        /// <summary>
        /// Gets or sets the surname.
        /// </summary>
        /// <value>The surname.</value>
        public string Surname
        {
            get { return _data.GetString((int)GAPersonFieldIndex.fldSurname); }
            set { _data.SetString((int)GAPersonFieldIndex.fldSurname, value); }
        }

        /// <summary>
        /// Gets or sets the other names.
        /// </summary>
        /// <value>The other names.</value>
        public string OtherNames
        {
            get { return _data.GetString((int)GAPersonFieldIndex.fldOtherNames); }
            set { _data.SetString((int)GAPersonFieldIndex.fldOtherNames, value); }
        }

        /// <summary>
        /// Gets or sets the initials.
        /// </summary>
        /// <value>The initials.</value>
        public string Initials
        {
            get { return _data.GetString((int)GAPersonFieldIndex.fldInitials); }
            set { _data.SetString((int)GAPersonFieldIndex.fldInitials, value); }
        }

        /// <summary>
        /// Gets or sets the format in which the player name is displayed.
        /// </summary>
        /// <value>The name format.</value>
        public PlayerNameFormat NameFormat
        {
            // The field is stored as an int and cast to the enum, so values with no named member
            // are passed through unchanged.
            get { return (PlayerNameFormat)_data.GetInt32((int)GAPersonFieldIndex.fldNameFormat); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldNameFormat, (int)value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GAPerson"/> is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if active; otherwise, <c>false</c>.
        /// </value>
        public bool ActiveFlag
        {
            get { return _data.GetBoolean((int)GAPersonFieldIndex.fldActiveFlag); }
            set { _data.SetBoolean((int)GAPersonFieldIndex.fldActiveFlag, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is a currator].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is a currator]; otherwise, <c>false</c>.
        /// </value>
        public bool IsACurator
        {
            get { return _data.GetBoolean((int)GAPersonFieldIndex.fldIsACurator); }
            set { _data.SetBoolean((int)GAPersonFieldIndex.fldIsACurator, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is a coder].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is a coder]; otherwise, <c>false</c>.
        /// </value>
        public bool IsACoder
        {
            get { return _data.GetBoolean((int)GAPersonFieldIndex.fldIsACoder); }
            set { _data.SetBoolean((int)GAPersonFieldIndex.fldIsACoder, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is a reviewer].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is a reviewer]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAReviewer
        {
            get { return _data.GetBoolean((int)GAPersonFieldIndex.fldIsAReviewer); }
            set { _data.SetBoolean((int)GAPersonFieldIndex.fldIsAReviewer, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is a citing commissioner].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is a citing commissioner]; otherwise, <c>false</c>.
        /// </value>
        public bool IsACitingCommissioner
        {
            get { return _data.GetBoolean((int)GAPersonFieldIndex.fldIsACitingCommissioner); }
            set { _data.SetBoolean((int)GAPersonFieldIndex.fldIsACitingCommissioner, value); }
        }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>The date of birth.</value>
        public DateTime DOB
        {
            get { return _data.GetDateTime((int)GAPersonFieldIndex.fldDOB); }
            set { _data.SetDateTime((int)GAPersonFieldIndex.fldDOB, value); }
        }

        /// <summary>
        /// Gets or sets the sex of this person.
        /// </summary>
        /// <value>The gender identifier.</value>
        public int GenderId
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldGender); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldGender, value); }
        }

        /// <summary>
        /// Gets or sets the height in centimetres.
        /// </summary>
        /// <value>The height in centimetres.</value>
        public int HeightCms
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldHeightCms); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldHeightCms, value); }
        }

        /// <summary>
        /// Gets or sets the weight in kilograms.
        /// </summary>
        /// <value>The weight in kilograms.</value>
        public int WeightKgs
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldWeightKgs); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldWeightKgs, value); }
        }

        /// <summary>
        /// Gets or sets the birth city.
        /// </summary>
        /// <value>The birth city.</value>
        public string BirthCity
        {
            get { return _data.GetString((int)GAPersonFieldIndex.fldBirthCity); }
            set { _data.SetString((int)GAPersonFieldIndex.fldBirthCity, value); }
        }

        /// <summary>
        /// Gets or sets the nationality country identifier.
        /// </summary>
        /// <value>The nationality country identifier.</value>
        public int Nationality
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldNationality); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldNationality, value); }
        }

        /// <summary>
        /// Gets or sets the nick name.
        /// </summary>
        /// <value>The nick name.</value>
        public string NickName
        {
            get { return _data.GetString((int)GAPersonFieldIndex.fldNickName); }
            set { _data.SetString((int)GAPersonFieldIndex.fldNickName, value); }
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName
        {
            // The text is computed on each read from the id and name parts; it is not stored in
            // the record.
            get { return AlvoTix.FormatPlayerName(this.GAPersonId, this.Surname, this.OtherNames, this.Initials, this.NameFormat, ", "); }
        }

        /// <summary>
        /// Gets or sets the update date time UTC.
        /// </summary>
        /// <value>The update date time UTC.</value>
        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime((int)GAPersonFieldIndex.fldUpdateDateTimeUtc); }
            set { _data.SetDateTime((int)GAPersonFieldIndex.fldUpdateDateTimeUtc, value); }
        }

        /// <summary>
        /// Gets or sets the update licence number.
        /// </summary>
        /// <value>The update licence number.</value>
        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32((int)GAPersonFieldIndex.fldUpdateLicenceNumber); }
            set { _data.SetInt32((int)GAPersonFieldIndex.fldUpdateLicenceNumber, value); }
        }
    }
}
