using System;
using DalneTor.Metadata;
using System.Runtime.CompilerServices;


namespace FenlaNor.Central.Metadata
{
    /// <summary>
    /// Represents the User data object.
    /// </summary>
    public sealed class User
    {
        #region [  Constructor  ]

        /// <summary>
        /// Initializes a new instance of the User class.
        /// </summary>
        public User()
        {
            // A new User gets its own record built from the User invariant metadata, so it starts
            // with that metadata's defaults.
            _data = new RecordData(UserMetadata.Invariant);
        }

        /// <summary>
        /// Initializes a new instance of the User class using a record data object.
        /// </summary>
        /// <param name="data">The record data to use.</param>
        public User(RecordData data)
        {
            // Rejects record data that does not match the User metadata before it is stored. The
            // instance shares the given RecordData rather than copying it.
            Utilities.ValidateRecordData(data, UserMetadata.Invariant);

            _data = data;
        }

        /// <summary>
        /// Creates a User instance.
        /// </summary>
        /// <param name="data">The record data, must not be null and must beVersion appropriate.</param>
        /// <returns>The new instance.</returns>
        public static User Create(RecordData data)
        {
            return new User(data);
        }

        #endregion
        #region [  Members  ]

        /// <summary>
        /// Every property reads and writes through this record, so changes show up at once in
        /// RecordData as seen by the ORM.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Gets the version-appropriate RecordData.
        /// </summary>
        public RecordData RecordData
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Gets or sets the UserId.
        /// </summary>
        public Int32 UserId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }

        /// <summary>
        /// Gets or sets the UserName.
        /// </summary>
        public String UserName { get { return _data.GetString(1); } set { _data.SetString(1, value); } }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public String Name { get { return _data.GetString(2); } set { _data.SetString(2, value); } }

        /// <summary>
        /// Gets or sets the Email.
        /// </summary>
        public String Email { get { return _data.GetString(3); } set { _data.SetString(3, value); } }

        /// <summary>
        /// Gets or sets the PasswordHash.
        /// </summary>
        public String PasswordHash { get { return _data.GetString(4); } set { _data.SetString(4, value); } }

        /// <summary>
        /// Gets or sets the IsActive.
        /// </summary>
        public Boolean IsActive { get { return _data.GetBoolean(5); } set { _data.SetBoolean(5, value); } }

        #endregion
    }
}
